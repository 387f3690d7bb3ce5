/*
 * Runs the scenes from Scenes.cs through Engine and scripted frames. Each test resets the engine,
 * registers the scenes and loads one, then drives it with Program.Play strings. As Until and Jump
 * use them, each string starts with a frame count and may add held inputs or axis values. The
 * expected timings follow 60 frames per second: 61 frames pass the first second and 300 frames are
 * five seconds. Parallel runs are turned off because Engine and GameController.pause are static
 * and shared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Looked up by name each time, so the lookup stays valid after a scene reload.
    /// </summary>
    static PlayerMovement A => Thief("Jewel_Thief_A");

    static PlayerMovement B => Thief("Jewel_Thief_B");

    static GameController Controller => (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));

    /// <summary>
    /// Counts objects carrying a CopDogScript. The component is tested through Unity's bool
    /// conversion.
    /// </summary>
    static int Cops => Engine.objects.Count(o => o.GetComponent(typeof(CopDogScript)));

    static int Jewels => Engine.objects.Count(o => o.tag == "Jewel");

    /// <summary>
    /// GameController.pause is static, so it is cleared by hand. Register runs after Reset so the
    /// builders exist when Load looks up the name.
    /// </summary>
    static void Load(string scene)
    {
        Engine.Reset();
        GameController.pause = false;
        Scenes.Register();
        Engine.Load(scene);
    }

    static PlayerMovement Thief(string name) => (PlayerMovement)GameObject.Find(name).GetComponent(typeof(PlayerMovement));

    static string Text(string name) => ((Text)GameObject.Find(name).GetComponent(typeof(Text))).text;

    /// <summary>
    /// Capped at 5000 frames, so a condition that never becomes true ends the loop and the
    /// assertion that follows fails instead of hanging the run.
    /// </summary>
    static void Until(System.Func<bool> done)
    {
        for (var frame = 0; frame < 5000 && !done(); frame++)
        {
            Program.Play("1");
        }
    }

    /// <summary>
    /// Copies the door's cop template at y = 1, so the 2-high body rests on the floor at y = 0.
    /// </summary>
    static CopDogScript Cop(float x)
    {
        var prefab = ((DoorScript)GameObject.Find("Door").GetComponent(typeof(DoorScript))).cop;
        return (CopDogScript)((GameObject)Object.Instantiate(prefab, new Vector2(x, 1), Quaternion.identity)).GetComponent(typeof(CopDogScript));
    }

    /// <summary>
    /// Space at frame 30 is ignored (see the next test). After 61 frames Space leaves the start
    /// screen, and one more frame lets level01 load.
    /// </summary>
    static void StartRound()
    {
        Load("Start");
        Program.Play("61");
        Program.Play("1 Space");
        Program.Play("1");
    }

    [Fact]
    public void SpaceAfterTheFirstSecondLeavesTheStartScreen()
    {
        Load("Start");
        Program.Play("30 Space");
        Assert.Equal("Start", Application.loadedLevelName);
        Program.Play("31");
        Program.Play("1 Space");
        Assert.Equal("level01", Application.loadedLevelName);
    }

    [Fact]
    public void RoundCountsDownPausedThenRunsTheClockWithTheTickerUntilTimeOut()
    {
        StartRound();
        // During the countdown the clock reads 2 and a thief held right stays at x = -10.
        Program.Play("60 Horizontal=1");
        Assert.Equal("Countdown: 2", Text("Timer-Text"));
        Assert.Equal(-10f, A.transform.position.x);
        Until(() => Text("Timer-Text") == "Time Left: 45");
        Assert.False(GameController.pause);
        Until(() => Text("Timer-Text") == "Time Left: 11");
        Assert.False(Controller.tickerSound.isPlaying);
        Until(() => Text("Timer-Text") == "Time Left: 10");
        Assert.True(Controller.tickerSound.isPlaying);
        Until(() => GameController.pause);
        Assert.True(Controller.roundOver);
    }

    [Fact]
    public void RoundEndTalliesTheJewelsShowsTheTotalsThenLoadsTheNextLevel()
    {
        StartRound();
        // After 180 frames, setting A's jewels to 2 and pressing Alpha5 ends the round. The total
        // first shows "+2" over the old score, then after 150 frames the banked 2 with the flash
        // on, and after 151 more the next level loads.
        Program.Play("180");
        A.jewelCount = 2;
        Program.Play("1 Alpha5");
        Assert.True(GameController.pause);
        Assert.Equal(2, Controller.player1Total);
        Assert.Equal("+2\nScore: 0", Text("ScoreTotal-ThiefA"));
        Program.Play("150");
        Assert.Equal("\nScore: 2", Text("ScoreTotal-ThiefA"));
        Assert.True(((Animator)GameObject.Find("ScoreTotal-ThiefA").GetComponent(typeof(Animator))).GetBool("flash"));
        Program.Play("151");
        Assert.Equal("level02", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1, 0, "Player 1 Wins")]
    [InlineData(0, 1, "Player 2 Wins")]
    [InlineData(1, 1, "Tie! Play again?")]
    public void AfterLevel03TheWinnerShowsSpaceReplaysAndEscapeQuits(int jewelsA, int jewelsB, string winner)
    {
        StartRound();
        A.jewelCount = jewelsA;
        B.jewelCount = jewelsB;
        // Alpha5 plus 301 frames finishes each of the three levels, with the jewel counts set only
        // before the first.
        for (var round = 1; round <= 3; round++)
        {
            Program.Play("1 Alpha5");
            Program.Play("301");
        }
        Assert.Equal(winner + "\n Press Space to Replay", Text("GameOver-Text"));
        Assert.Equal(1f, ((Image)GameObject.Find("GameOverFrame").GetComponent(typeof(Image))).color.a);
        Program.Play("1 Space");
        Program.Play("1");
        Assert.Equal("Start", Application.loadedLevelName);
        Program.Play("1 Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HudShowsEachThiefsJewelCount()
    {
        Load("Start");
        Program.Play("61");
        Program.Play("20 Horizontal=1");
        Assert.Equal("1", Text("Score-ThiefA"));
        Assert.Equal("0", Text("Score-ThiefB"));
    }

    [Fact]
    public void HorizontalAxesRunTheThievesAndTurnTheirFacing()
    {
        Load("level01");
        Program.Play("10 Horizontal=1 Horizontal-2=-1");
        // Distances are frames times the 0.212 step: 2.12 for A over 10 frames and 1.908 for B
        // over 9.
        Assert.Equal(-10 + 10 * 0.212f, A.transform.position.x, 3);
        Assert.Equal(10 - 9 * 0.212f, B.transform.position.x, 3);
        Assert.True(A.objectDirection.transform.localScale.x > 0);
        Assert.True(B.objectDirection.transform.localScale.x < 0);
        Program.Play("1 Horizontal=-1");
        Assert.True(A.objectDirection.transform.localScale.x < 0);
    }

    /// <summary>
    /// Holds the button for the first frames of 200 and returns the highest y reached. The thief
    /// has landed by the end.
    /// </summary>
    static float Jump(PlayerMovement thief, string button, int frames)
    {
        var peak = 0f;
        for (var frame = 0; frame < 200; frame++)
        {
            Program.Play(frame < frames ? "1 " + button : "1");
            peak = System.Math.Max(peak, thief.transform.position.y);
        }
        return peak;
    }

    [Fact]
    public void JumpRisesWithTheHoldFallsAndLandsStopsUnderThePlatformAndAtAWall()
    {
        Load("level01");
        Program.Play("1");
        // A 40-frame hold rises 7.5 to 8.5 above the start height of 1.5, and a 5-frame hold
        // clearly less.
        Assert.InRange(Jump(B, "Fire1-2", 40), 9, 10);
        Assert.InRange(Jump(A, "Fire1", 40), 9, 10);
        Assert.InRange(Jump(A, "Fire1", 5), 3, 5);
        Assert.Equal(1.5f, A.transform.position.y);
        Assert.True(A.grounded);
        A.transform.position = new Vector2(0, 1.5f);
        // Under the platform (5 to 6 in y), a 3-high thief stops with its top at 5, so its centre
        // is at 5 - 1.5 = 3.5.
        Assert.Equal(3.5f, Jump(A, "Fire1", 40));
        Program.Play("200 Horizontal=-1");
        // The left wall spans -31 to -29, so a thief of half-width 1 stops with its centre at -28.
        Assert.Equal(-28f, A.transform.position.x);
    }

    /// <summary>
    /// Spilling is capped at five: carrying 7 leaves 2 and throws 5, while carrying 3 throws all 3.
    /// The spilled jewels are counted by non-zero velocity.
    /// </summary>
    [Theory]
    [InlineData(3, 0, 3)]
    [InlineData(7, 2, 5)]
    public void HitStunsForASecondLeavesInvincibleForThreeAndSpillsUpToFiveJewels(int carried, int left, int spilled)
    {
        Load("level01");
        A.jewelCount = carried;
        var cop = Cop(-10);
        Program.Play("1");
        // The cop is removed after one frame, so only a single hit is measured.
        Object.Destroy(cop.gameObject);
        Assert.True(A.hit && A.invincible && A.hitSound.isPlaying);
        Assert.Equal(left, A.jewelCount);
        Assert.Equal(4 + spilled, Jewels);
        Assert.Equal(spilled, Engine.objects.Count(o => o.tag == "Jewel" && (o.rigidbody2D.velocity.x != 0 || o.rigidbody2D.velocity.y != 0)));
        // Held right for 58 more frames, the stunned thief stays at -10. Three frames later the
        // stun has ended but invincibility lasts until 120 frames after that.
        Program.Play("58 Horizontal=1");
        Assert.Equal(-10f, A.transform.position.x);
        Program.Play("3");
        Assert.False(A.hit);
        Assert.True(A.invincible);
        Program.Play("120");
        Assert.False(A.invincible);
    }

    [Fact]
    public void ThiefPicksUpACollectableJewel()
    {
        Load("level01");
        Program.Play("61");
        Program.Play("20 Horizontal=1");
        Assert.Equal(1, A.jewelCount);
        Assert.Equal(3, Jewels);
    }

    [Fact]
    public void NoJewelIsPickedUpInItsFirstSecondOrByAHitThief()
    {
        Load("level01");
        // A reaches the jewel at -6 within the jewel's first second, so the pickup is refused.
        Program.Play("20 Horizontal=1");
        Program.Play("60");
        Assert.Equal(0, A.jewelCount);
        B.hit = true;
        B.hitTime = Time.time;
        // The jewel at x = 6 is moved onto B while B is marked hit.
        Engine.objects.First(o => o.tag == "Jewel" && o.transform.position.x == 6).transform.position = B.transform.position;
        Program.Play("1");
        Assert.Equal(0, B.jewelCount);
    }

    [Fact]
    public void DropPointBanksTheCarriedJewels()
    {
        Load("level01");
        A.jewelCount = 3;
        // Walking left from -10 for 50 frames reaches the drop point centred at -20.
        Program.Play("50 Horizontal=-1");
        Assert.Equal(3, A.storedScore);
        Assert.Equal(0, A.jewelCount);
    }

    [Fact]
    public void CopPatrolsAndTurnsAtAWall()
    {
        var cop = CopHeading(26, "right");
        var x = cop.transform.position.x;
        Program.Play("1");
        // Patrol speed is 0.106 per frame.
        Assert.Equal(x + 0.106f, cop.transform.position.x, 4);
        Until(() => cop.direction == "left");
        // The right wall's inner face is at 29, so a 2-wide cop turns with its centre near 28.
        Assert.InRange(cop.transform.position.x, 28, 28.2f);
    }

    static CopDogScript CopHeading(float x, string direction)
    {
        Load("level01");
        var cop = Cop(x);
        Program.Play("1");
        cop.direction = direction;
        return cop;
    }

    [Fact]
    public void CopChasesAThiefInSightAtDoubleSpeedForThreeSeconds()
    {
        // Heading right from -22, the cop sees A at -10 and moves at 0.212, double the patrol
        // speed.
        var cop = CopHeading(-22, "right");
        Program.Play("1");
        Assert.True(cop.chaseModeCheck);
        Assert.Equal(0.212f, cop.movementX);
        var start = Time.time;
        Until(() => !cop.chaseModeCheck);
        Assert.True(Time.time - start >= 3);
        Assert.Equal(0.106f, cop.maxSpeed);
    }

    [Theory]
    [InlineData(4, false, true)]
    [InlineData(0, false, false)]
    [InlineData(4, true, false)]
    public void OnlyAnOldCopThatIsNotChasingLeavesByADoor(float age, bool chasing, bool leaves)
    {
        // Heading right from 15, the cop's right edge at 16 closes the 3-unit gap to the door's
        // left edge at 19 in about 28 frames of 40. Lowering aliveTime by 4 ages the cop by four
        // seconds, and !cop is true once it is destroyed.
        var cop = CopHeading(15, "right");
        cop.aliveTime -= age;
        cop.chaseModeCheck = chasing;
        cop.chaseModeStart = Time.time;
        Program.Play("40");
        Assert.Equal(leaves, !cop);
    }

    [Fact]
    public void DoorLetsACopOutEveryFiveSeconds()
    {
        Load("level01");
        // 299 frames give no cop, 303 give one, and 300 more give a second.
        Program.Play("299");
        Assert.Equal(0, Cops);
        Program.Play("4");
        Assert.Equal(1, Cops);
        Program.Play("300");
        Assert.Equal(2, Cops);
    }

    [Fact]
    public void NothingMovesWhileTheGameIsPaused()
    {
        Load("level01");
        var cop = Cop(25);
        GameController.pause = true;
        Program.Play("400 Horizontal=1 Horizontal-2=1");
        Assert.Equal(-10f, A.transform.position.x);
        Assert.Equal(10f, B.transform.position.x);
        Assert.Equal(25f, cop.transform.position.x);
        Assert.Equal(1, Cops);
    }

    [Fact]
    public void StompingACopsHeadKillsItAndBouncesTheThief()
    {
        Load("level01");
        // A starts above the cop and falls onto its head. Zeroing the cop's speed keeps it under
        // A.
        A.transform.position = new Vector2(-10, 4.5f);
        var cop = Cop(-10);
        cop.speedModifier = 0;
        cop.movementX = 0;
        Until(() => cop.hit);
        Assert.True(cop.gameObject.audio.isPlaying);
        Assert.True(A.movementY > 0);
        Assert.False(A.hit);
        Program.Play("61");
        Assert.False(cop);
    }

    [Fact]
    public void StompingTheOtherThiefsHeadHitsItAndBouncesTheStomper()
    {
        Load("level01");
        A.transform.position = new Vector2(10, 5);
        Program.Play("20");
        Assert.True(B.hit);
        Assert.True(A.movementY > 0);
        Assert.False(A.hit);
    }

    [Fact]
    public void AnInvincibleThiefOrOneAboveTheCopIsNotHit()
    {
        Load("level01");
        B.invincible = true;
        Cop(10);
        // A's bottom edge at 1.7 is above the cop's head top at 1.5, and B at x = 10 is touched by
        // the other cop while invincible.
        A.transform.position = new Vector2(-10, 3.2f);
        Cop(-10);
        Program.Play("1");
        Assert.False(A.hit);
        Assert.False(B.hit);
        // Dropped onto the invincible B's head, A does not hit B.
        A.transform.position = new Vector2(10, 5);
        Program.Play("30");
        Assert.False(B.hit);
    }

    [Fact]
    public void CameraFollowsItsThief()
    {
        Load("level01");
        Program.Play("30 Horizontal=1 Fire1");
        var camera = GameObject.Find("Camera-A").transform.position;
        Assert.Equal(A.transform.position.x, camera.x);
        Assert.Equal(A.transform.position.y, camera.y);
    }

    [Fact]
    public void StopFlashingAnimationEventEndsTheFlash()
    {
        Load("level01");
        var total = GameObject.Find("ScoreTotal-ThiefA");
        var animator = (Animator)total.GetComponent(typeof(Animator));
        animator.SetBool("flash", true);
        // Calls the animation-event method by name, the same way an Animator event would.
        Engine.Send(total, "stopFlashing");
        Assert.False(animator.GetBool("flash"));
    }

    [Fact]
    public void FootFallAnimationEventPlaysTheFootsteps()
    {
        Load("level01");
        Engine.Send(A.gameObject, "footFall");
        Assert.True(((AnimationSounds)A.GetComponent(typeof(AnimationSounds))).footsteps.isPlaying);
    }
}
