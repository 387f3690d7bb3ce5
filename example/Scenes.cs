/*
 * Builds every scene in code. Register maps scene names to builder delegates in Engine.scenes.
 * "Start" builds the level and then adds a GameController object, while the three level scenes all
 * share Level. Level lays out ground boxes, a jewel template cloned four times, a drop point, a
 * cop template held by the door, two thieves with their cameras, and the HUD objects. Box is the
 * one helper that every collider-bearing object goes through.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer index for terrain. Raycast masks use it shifted, 1 &lt;&lt; 8 = 256.
    /// </summary>
    const int Ground = 8;
    /// <summary>
    /// Layer index for thieves, so the cop's player mask is 1 &lt;&lt; 9 = 512.
    /// </summary>
    const int Players = 9;

    public static void Register()
    {
        Engine.scenes["Start"] = () =>
        {
            // The level is built first, so the controller is added to the same scene as the
            // thieves and HUD that Level creates.
            Level();
            var controller = new GameObject("GameController");
            controller.AddComponent<GameController>();
            controller.AddComponent<AudioSource>();
            controller.AddComponent<AudioSource>();
        };
        Engine.scenes["level01"] = Level;
        Engine.scenes["level02"] = Level;
        Engine.scenes["level03"] = Level;
    }

    static void Level()
    {
        Box("Floor", 0, -1, 60, 2).layer = Ground;
        Box("Wall-Left", -30, 20, 2, 40).layer = Ground;
        Box("Wall-Right", 30, 20, 2, 40).layer = Ground;
        Box("Platform", 0, 5.5f, 8, 1).layer = Ground;

        // Template jewel at the origin. Each thief also keeps a reference to it (see Thief), apart
        // from the four clones placed below.
        var jewel = Box("Jewel", 0, 0, 1, 1);
        jewel.tag = "Jewel";
        jewel.AddComponent<Rigidbody2D>();
        jewel.AddComponent<JewelScript>();
        Engine.Prefab(jewel);
        // The clones sit at y = 0.5, so a 1-high box rests on the floor's top face at y = 0.
        foreach (var x in new[] { -6, -4, 4, 6 })
        {
            Object.Instantiate(jewel, new Vector2(x, 0.5f), Quaternion.identity);
        }
        Box("DropPoint", -20, 1, 2, 2).AddComponent<DropPointScript>();

        // Template cop. The door keeps it and the tests spawn copies from it.
        var cop = Box("CopDog", 0, 0, 2, 2);
        var copDog = cop.AddComponent<CopDogScript>();
        copDog.anim = cop.AddComponent<Animator>();
        cop.AddComponent<AudioSource>();
        copDog.layerToRaycastAgainst = 1 << Ground;
        copDog.playerToRaycastAgainst = 1 << Players;
        // The child head sits at local y 1.25 with height 0.5, spanning 1 to 1.5 above the 2-high
        // body's top edge at 1.
        Box("CopHead", 0, 1.25f, 2, 0.5f, cop).AddComponent<CopHead>();
        Engine.Prefab(cop);
        var door = Box("Door", 20, 1, 2, 2);
        door.tag = "Door";
        door.AddComponent<DoorScript>().cop = cop;

        // Both thieves share the same jewel template.
        var thiefA = Thief("Jewel_Thief_A", -10, jewel);
        var thiefB = Thief("Jewel_Thief_B", 10, jewel);
        // The second thief switches its player flags from player 1 to player 2.
        thiefB.player1 = false;
        thiefB.player2 = true;
        new GameObject("Camera-A").AddComponent<CameraScript>().player = thiefA.transform;
        new GameObject("Camera-B").AddComponent<CameraScript>().player = thiefB.transform;

        // Plain text objects, found later by name.
        foreach (var name in new[] { "Score-ThiefA", "Score-ThiefB", "Timer-Text", "GameOver-Text" })
        {
            new GameObject(name).AddComponent<Text>();
        }
        foreach (var name in new[] { "ScoreTotal-ThiefA", "ScoreTotal-ThiefB" })
        {
            var total = new GameObject(name);
            total.AddComponent<Text>();
            total.AddComponent<Animator>();
            total.AddComponent<scoretotalanimationscript>();
        }
        new GameObject("GameOverFrame").AddComponent<Image>();
    }

    /// <summary>
    /// Builds one thief 2 wide and 3 high at y = 1.5, so its bottom rests on the floor's top at y =
    /// 0 (the floor is centred at -1 with height 2). Its sounds, jewel template, ground mask and
    /// facing child are wired into PlayerMovement, and feet and head trigger children are added.
    /// </summary>
    static PlayerMovement Thief(string name, float x, GameObject jewel)
    {
        var thief = Box(name, x, 1.5f, 2, 3);
        thief.tag = "Player";
        thief.layer = Players;
        var playerMovement = thief.AddComponent<PlayerMovement>();
        playerMovement.anim = thief.AddComponent<Animator>();
        playerMovement.hitSound = thief.AddComponent<AudioSource>();
        playerMovement.jumpSound = thief.AddComponent<AudioSource>();
        playerMovement.jewelGet = thief.AddComponent<AudioSource>();
        playerMovement.jewel = jewel;
        playerMovement.layerToRaycastAgainst = 1 << Ground;
        // Empty child whose localScale sign the tests read as the facing direction.
        playerMovement.objectDirection = new GameObject("Sprite");
        playerMovement.objectDirection.transform.SetParent(thief.transform);
        thief.AddComponent<GetJewel>();
        thief.AddComponent<AnimationSounds>().footsteps = thief.AddComponent<AudioSource>();

        // Local y -1.5 puts the feet at the bottom edge of the 3-high body, and local y 1.5 puts
        // the head at its top edge.
        var feet = Box("Feet", 0, -1.5f, 1.5f, 0.5f, thief);
        feet.tag = "Feet";
        feet.AddComponent<FeetCollider>().player = thief;
        var head = Box("Head", 0, 1.5f, 1.5f, 0.5f, thief);
        head.tag = "Head";
        var headCollider = head.AddComponent<HeadCollider>();
        headCollider.player = thief;
        headCollider.playerMovement = playerMovement;
        return playerMovement;
    }

    /// <summary>
    /// Positions are box centres, and sizes are full collider extents in world units.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, GameObject parent = null)
    {
        var box = new GameObject(name);
        // Unity's object-to-bool conversion, so a null parent skips parenting.
        if (parent)
        {
            box.transform.SetParent(parent.transform);
        }
        // Set after parenting, so x and y are relative to the parent when there is one.
        box.transform.localPosition = new Vector2(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }
}
