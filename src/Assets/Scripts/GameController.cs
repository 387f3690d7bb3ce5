/*
 * Runs the match across scenes. It survives level loads, finds both players and the UI text by
 * name after each load, and runs a cycle per level. The cycle is a 3-second paused countdown, a
 * 45-second round, then 5 seconds of score tally before the next level. When the level list runs
 * out it shows the winner and restarts on Space. The static pause flag is shared with DoorScript
 * and CopDogScript.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all scripts. nextLevel sets it, and Update clears it when the countdown
    /// ends.
    /// </summary>
    [NonSerialized]
    public static bool pause;

    public float roundTimer;

    public float lengthOfLevel;

    public bool roundCountDown;

    public float startRoundCountDownTimer;

    public float roundCountDownTimer;

    public bool roundOver;

    public bool gameOver;

    [HideInInspector]
    public PlayerMovement player1;

    [HideInInspector]
    public PlayerMovement player2;

    /// <summary>
    /// One entry per played round, holding each player's jewelCount at the end of that round.
    /// </summary>
    public Array player1Scores;

    public Array player2Scores;

    public int player1Total;

    public int player2Total;

    public bool tally;

    public bool newScoreAdd;

    public float betweenRounds;

    public bool showInstructions;

    public string[] levels;

    public int currentRound;

    [HideInInspector]
    public Text textScorePlayer1;

    [HideInInspector]
    public Text textScorePlayer2;

    [HideInInspector]
    public Text textTimer;

    [HideInInspector]
    public Text textGameOver;

    [HideInInspector]
    public Text scoreTextPlayer1;

    [HideInInspector]
    public Text scoreTextPlayer2;

    [HideInInspector]
    public Animator animScoreTextPlayer1;

    [HideInInspector]
    public Animator animScoreTextPlayer2;

    [HideInInspector]
    public AudioSource tickerSound;

    /// <summary>
    /// The integer shown in the previous frame, so the ticker plays once per change rather than
    /// every frame.
    /// </summary>
    [HideInInspector]
    public int cachedRoundCountDownTimer;

    [HideInInspector]
    public int currentRoundCountDownTimer;

    [HideInInspector]
    public Image frame;

    public GameController()
        : base()
    {
        this.lengthOfLevel = 45;
        this.roundCountDownTimer = 3;
        this.player1Scores = new Array();
        this.player2Scores = new Array();
        this.levels = new string[]
                      {
                          "start",
                          "level01",
                          "level02",
                          "level03"
                      };
    }

    public virtual void Awake()
    {
        // Lets the scores and round state carry over into the next scene.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }

    public virtual void Start()
    {
        (this.gameObject.GetComponent(typeof(AudioSource)) as AudioSource).Play();
        (this.gameObject.GetComponent(typeof(AudioSource)) as AudioSource).loop = true;
        this.tally = true;
        // The object needs at least two AudioSources. The first loops as music and the second is
        // the ticker.
        this.tickerSound = this.GetComponents(typeof(AudioSource))[1] as AudioSource;
    }

    public virtual void Update()
    {
        // Objects from the previous scene are destroyed on load and then compare equal to null, so
        // these lookups rebind to the new scene's objects.
        if (this.player1 == null || this.player2 == null)
        {
            this.player1 = GameObject.Find("Jewel_Thief_A").GetComponent(typeof(PlayerMovement)) as PlayerMovement;
            this.player2 = GameObject.Find("Jewel_Thief_B").GetComponent(typeof(PlayerMovement)) as PlayerMovement;
        }

        if (this.textScorePlayer1 == null || this.textScorePlayer2 == null)
        {
            this.textScorePlayer1 = GameObject.Find("Score-ThiefA").GetComponent(typeof(Text)) as Text;
            this.textScorePlayer2 = GameObject.Find("Score-ThiefB").GetComponent(typeof(Text)) as Text;
        }

        if (this.textTimer == null)
        {
            this.textTimer = GameObject.Find("Timer-Text").GetComponent(typeof(Text)) as Text;
        }

        if (this.textGameOver == null)
        {
            this.textGameOver = GameObject.Find("GameOver-Text").GetComponent(typeof(Text)) as Text;
        }

        if (this.scoreTextPlayer1 == null || this.scoreTextPlayer2 == null)
        {
            this.scoreTextPlayer1 = GameObject.Find("ScoreTotal-ThiefA").GetComponent(typeof(Text)) as Text;
            this.scoreTextPlayer2 = GameObject.Find("ScoreTotal-ThiefB").GetComponent(typeof(Text)) as Text;
            this.animScoreTextPlayer1 = GameObject.Find("ScoreTotal-ThiefA").GetComponent(typeof(Animator)) as Animator;
            this.animScoreTextPlayer2 = GameObject.Find("ScoreTotal-ThiefB").GetComponent(typeof(Animator)) as Animator;
        }

        if (!this.gameOver)
        {
            // Space starts the game from the title scene once the first second has passed.
            if (Application.loadedLevelName == "Start" && Time.time > 1 && Input.GetKeyDown(KeyCode.Space))
            {
                this.nextLevel();
            }

            // The countdown has ended, so the round starts and its end time is set to now +
            // lengthOfLevel, for example t = 10 gives 55.
            if (!this.roundOver && GameController.pause && Time.time - this.startRoundCountDownTimer >= 0)
            {
                GameController.pause = false;
                this.roundTimer = Time.time + this.lengthOfLevel;
            }

            // nextLevel resets roundTimer to 0, so a round that ended earlier cannot end the next
            // one during its countdown.
            if (this.roundTimer != 0 && Time.time - this.roundTimer >= 0)
            {
                this.roundOver = true;
            }

            // The 5 key ends the round at once.
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                this.roundOver = true;
            }

            if (this.roundOver)
            {
                GameController.pause = true;
                // newScoreAdd is set true by OnLevelWasLoaded and cleared here, so each round's
                // scores are stored once.
                if (this.newScoreAdd)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        this.player1Scores.Add(this.player1.jewelCount);
                        this.player2Scores.Add(this.player2.jewelCount);
                        // After loading levels[n], currentRound is n. Entries are appended once
                        // per round starting at level01, so level01 (round 1) reads index 0, for
                        // example.
                        this.player1Total += System.Convert.ToInt32(this.player1Scores[this.currentRound - 1]);
                        this.player2Total += System.Convert.ToInt32(this.player2Scores[this.currentRound - 1]);
                        this.betweenRounds = Time.time + 5;
                        MonoBehaviour.print("Player 1: " + this.player1Total);
                        MonoBehaviour.print("Player 2: " + this.player2Total);
                        this.newScoreAdd = false;
                    }
                }

                // betweenRounds is 5 seconds after tallying; when it passes, the next level loads.
                if (this.betweenRounds - Time.time <= 0)
                {
                    this.nextLevel();
                }
            }
        }

        this.textScorePlayer1.text = this.player1.jewelCount.ToString();
        this.textScorePlayer2.text = this.player2.jewelCount.ToString();
        // The display order is countdown first, then the tally window, then the time left in the
        // round, and otherwise blank.
        if (this.startRoundCountDownTimer - Time.time > 0 && !this.gameOver)
        {
            this.currentRoundCountDownTimer = (int)Mathf.Round(this.startRoundCountDownTimer - Time.time);
            this.textTimer.text = "Countdown: " + this.currentRoundCountDownTimer.ToString();
        }
        else if (this.betweenRounds - Time.time > 0)
        {
            // In the first 2 tally seconds it shows the gain and the total before it. From 3 to 2
            // seconds left it shows the new total and flashes. After that the flash stops.
            if (this.betweenRounds - Time.time > 3)
            {
                this.scoreTextPlayer1.text = "+" + this.player1.jewelCount + "\nScore: " + (this.player1Total - this.player1.jewelCount);
                this.scoreTextPlayer2.text = "+" + this.player2.jewelCount + "\nScore: " + (this.player2Total - this.player2.jewelCount);
            }
            else if (this.betweenRounds - Time.time < 3 && this.betweenRounds - Time.time > 2)
            {
                this.scoreTextPlayer1.text = "\nScore: " + this.player1Total;
                this.scoreTextPlayer2.text = "\nScore: " + this.player2Total;
                this.animScoreTextPlayer1.SetBool("flash", true);
                this.animScoreTextPlayer2.SetBool("flash", true);
            }
            else
            {
                this.scoreTextPlayer1.text = "\nScore: " + this.player1Total;
                this.scoreTextPlayer2.text = "\nScore: " + this.player2Total;
                this.animScoreTextPlayer1.SetBool("flash", false);
                this.animScoreTextPlayer2.SetBool("flash", false);
            }
        }
        else if (this.roundTimer - Time.time > 0)
        {
            this.currentRoundCountDownTimer = (int)Mathf.Round(this.roundTimer - Time.time);
            this.textTimer.text = "Time Left: " + this.currentRoundCountDownTimer.ToString();
        }
        else
        {
            this.textTimer.text = string.Empty;
        }

        if (this.textTimer.text != string.Empty)
        {
            // Ticks each time the shown number changes while it is at or below 10.
            if (this.currentRoundCountDownTimer <= 10 && this.cachedRoundCountDownTimer != this.currentRoundCountDownTimer)
            {
                this.tickerSound.Play();
            }

            this.cachedRoundCountDownTimer = this.currentRoundCountDownTimer;
        }

        if (this.gameOver)
        {
            this.frame = GameObject.Find("GameOverFrame").GetComponent("Image") as Image;
            var color = this.frame.color;
            color.a = 1;
            this.frame.color = color;
            // Ties are handled separately, so equal totals never name a winner.
            if (this.player1Total > this.player2Total)
            {
                this.textGameOver.text = "Player 1 Wins" + "\n Press Space to Replay";
            }
            else if (this.player2Total > this.player1Total)
            {
                this.textGameOver.text = "Player 2 Wins" + "\n Press Space to Replay";
            }
            else
            {
                this.textGameOver.text = "Tie! Play again?" + "\n Press Space to Replay";
            }

            // currentRound -1 makes nextLevel load levels[0]. The controller then destroys its own
            // object.
            if (Input.GetKeyUp(KeyCode.Space))
            {
                this.currentRound = -1;
                this.gameOver = false;
                this.player1Total = 0;
                this.player2Total = 0;
                this.nextLevel();
                this.newScoreAdd = false;
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public virtual void OnLevelWasLoaded()
    {
        // Marks the new level so its end-of-round scores are recorded.
        this.tally = true;
        this.newScoreAdd = true;
    }

    public virtual void nextLevel()
    {
        GameController.pause = true;
        // Each level begins paused, with a countdown lasting roundCountDownTimer seconds (3 by
        // default).
        this.startRoundCountDownTimer = Time.time + this.roundCountDownTimer;
        this.roundOver = false;
        this.roundTimer = 0;
        // With four levels, loading stops at index 3; the next call sets gameOver instead of
        // loading.
        if (this.currentRound < this.levels.Length - 1)
        {
            this.currentRound++;
            Application.LoadLevel(this.levels[this.currentRound]);
        }
        else
        {
            this.gameOver = true;
        }
    }
}
