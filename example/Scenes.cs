// The host's part of the scenes: Unity would load them from the editor's scene files; here they are
// built in code from the game's own classes, with every field the scripts read set.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must run before the first scene load. Each Build method then creates one scene's
/// objects and fills the public fields the game scripts read, so a field that no builder sets keeps
/// its C# default. Positions given to Make are local, so x 0.6 is relative to the parent passed in.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Program.Main from the command line and read only while BuildGame runs, so a change
    /// made after the Game scene is built reaches nothing.
    /// </summary>
    public static bool TestMode, EditMode, PauseOverride;
    public static readonly int GroundLayer = LayerMask.NameToLayer("Ground"), PlayerLayer = LayerMask.NameToLayer("Player");
    /// <summary>
    /// The number of levels World builds per world. Index i in the arrays below is the object
    /// "Level" + (i + 1), so classic[8] is Level9.
    /// </summary>
    public const int ClassicLevels = 14, NewLevels = 19;

    public static void Register()
    {
        Engine.RegisterScene("Logo", BuildLogo);
        Engine.RegisterScene("Game", BuildGame);
        // BlackScreen's builder creates nothing, so loading it gives an empty scene.
        Engine.RegisterScene("BlackScreen", () => { });
        // This is set once at registration rather than inside a builder, so the player layer
        // passes through that layer in every scene built afterwards.
        Physics2D.IgnoreLayerCollision(PlayerLayer, LayerMask.NameToLayer("DoesntCollideWithPlayer"));
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to it; in the other order
    /// SetParent would keep the world place and change the local one. The active state is set last,
    /// after the transform is placed.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// offsetY moves only the centre up or down. The crouch collider, 0.6 high at offsetY -0.2,
    /// spans -0.5 to 0.1, so its bottom stays level with that of the 1-high standing collider.
    /// </summary>
    static BoxCollider2D Box(GameObject o, float w, float h, bool trigger = false, float offsetY = 0)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject o, RigidbodyType2D type)
    {
        Rigidbody2D rb = o.AddComponent<Rigidbody2D>();
        rb.bodyType = type;
        return rb;
    }

    /// <summary>
    /// Tagged objects are triggers by default, serving as detection zones; the pong ball and the
    /// breakable tile pass false to be solid.
    /// </summary>
    static GameObject Tagged(string name, string tag, Transform parent, float x, float y, float w, float h, bool trigger = true)
    {
        GameObject o = Make(name, parent, x, y);
        o.tag = tag;
        Box(o, w, h, trigger);
        return o;
    }

    static Text UIText(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Animation Animated(string name, Transform parent, float x = 0, float y = 0)
    {
        return Make(name, parent, x, y).AddComponent<Animation>();
    }

    /// <summary>
    /// The camera stands at z -10, facing the z 0 plane where every built object lies.
    /// </summary>
    static void BuildLogo()
    {
        GameObject cam = Make("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        Box(Make("LogoCYRATRA"), 4, 2);
        Make("Logo").AddComponent<Logo>();
    }

    /// <summary>
    /// Later sections use what earlier ones made. The world levels must exist before classic[] and
    /// newWorld[] are filled from their children, the traps need those level transforms, and the
    /// characters need the oxygen bar, the pong objects and the prefabs built above.
    /// </summary>
    static void BuildGame()
    {
        // The managers come first: the trigger manager and the UI manager must be awake before the
        // game manager's Awake uses them.
        AnimationTriggerManager triggers = Make("AnimationTriggerManager").AddComponent<AnimationTriggerManager>();
        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        GameObject soundObject = Make("SoundManager");
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        LivesManager lives = Make("LivesManager").AddComponent<LivesManager>();
        Make("GameStats").AddComponent<GameStatsScript>();
        CharacterSelection selection = Make("CharacterSelection").AddComponent<CharacterSelection>();
        Make("HeyzapTest").AddComponent<HeyzapTest>();
        Make("MainAdManager").AddComponent<MainAdManager>();
        NativeShare share = Make("NativeShare").AddComponent<NativeShare>();
        Make("FPSDisplay").AddComponent<FPSDisplay>();
        LevelManager levelManager = Make("LevelManager").AddComponent<LevelManager>();

        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();

        // Sound
        sound.mainMusicSource = Make("MainMusic", soundObject.transform).AddComponent<AudioSource>();
        sound.UIClickSource = Make("UIClick", soundObject.transform).AddComponent<AudioSource>();
        sound.playerAudioSource = Make("PlayerAudio", soundObject.transform).AddComponent<AudioSource>();
        sound.playerWalkAudioSource = Make("PlayerWalk", soundObject.transform).AddComponent<AudioSource>();
        // These clips carry only a name and no sound data.
        sound.mainStartClip = new AudioClip { name = "mainStart" };
        sound.UINormalClickClip = new AudioClip { name = "UIClick" };
        sound.dieDound = new AudioClip { name = "die" };
        sound.walkSound = new AudioClip { name = "walk" };
        sound.jumpSound = new AudioClip { name = "jump" };
        sound.maxBgMusicVolume = 0.5f;

        // The canvas and its screens
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<RectTransform>();
        Transform c = canvas.transform;
        game.canvas = canvas;

        GameObject menu = Make("MainMenuScreen", c);
        // The screen records are plain objects, not components; each groups a canvas child with
        // the texts and buttons reached through the UIManager. Show reads the three stats texts
        // from this one.
        ui.mainMenuScreen = new MainMenuScreen
        {
            screen = menu,
            levelOfPlayerText = UIText("LevelOfPlayerText", menu.transform),
            totalExperienceGainedText = UIText("TotalExperienceGainedText", menu.transform),
            bestStageUnlockedText = UIText("BestStageUnlockedText", menu.transform),
            storeBtn = Make("StoreButton", menu.transform)
        };
        // Every screen but the main menu starts inactive, so as built, Show's "screens on" lists
        // MainMenuScreen, plus TestUI in test mode.
        ui.quitMenuScreen = new QuitMenuScreen { screen = Make("QuitMenuScreen", c, active: false) };
        GameObject store = Make("StoreScreen", c, active: false);
        ui.storeScreen = new StoreScreen
        {
            screen = store,
            removeAdsPanel = Make("RemoveAdsPanel", store.transform),
            characterSelectionPanel = Make("CharacterSelectionPanel", store.transform, active: false)
        };
        selection.characterUIObject = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Entry i is named Character(i+1)Entry. For i 0 to 2 the Select button is interactable
            // and the Lock hidden; for i 3 to 5, such as Character4Entry, the button is not
            // interactable and the Lock is shown.
            GameObject entry = Make("Character" + (i + 1) + "Entry", ui.storeScreen.characterSelectionPanel.transform);
            Make("Image", entry.transform);
            UIText("Name", entry.transform, "Character " + (i + 1));
            Make("Frame", entry.transform);
            GameObject select = Make("SelectButton", entry.transform);
            select.AddComponent<Button>().interactable = i < 3;
            select.AddComponent<CanvasGroup>();
            UIText("Text", select.transform, "Select");
            Make("Lock", entry.transform, active: i >= 3);
            selection.characterUIObject[i] = entry;
        }
        GameObject settings = Make("SettingsScreen", c, active: false);
        ui.settingsScreen = new SettingsScreen
        {
            screen = settings,
            soundBtn = UIText("SoundButtonText", settings.transform, "Sound"),
            musicBtn = UIText("MusicButtonText", settings.transform, "Music"),
            soundOffGameobject = Make("SoundOff", settings.transform),
            musicOffGameobject = Make("MusicOff", settings.transform)
        };
        GameObject gameplay = Make("MainGameplayScreen", c, active: false);
        GameObject livesBar = Make("LivesBar", gameplay.transform);
        ui.mainGameplayScreen = new MainGameplayScreen { screen = gameplay, livesBarGameobject = livesBar };
        game.allHealthImageParent = livesBar;
        game.levelNumberText = UIText("LevelNumberText", gameplay.transform, "1");
        // The loop adds Life1 to Life30 under Lives30 and, in its first ten passes, Life1 to
        // Life10 under Lives10, so the two bars hold 10 and 30 images.
        lives.liveBarParent10 = Make("Lives10", livesBar.transform);
        lives.livesBarParent20 = Make("Lives30", livesBar.transform);
        for (int i = 0; i < 30; i++)
        {
            if (i < 10) Make("Life" + (i + 1), lives.liveBarParent10.transform).AddComponent<Image>();
            Make("Life" + (i + 1), lives.livesBarParent20.transform).AddComponent<Image>();
        }
        lives.character1Sprite = new Sprite { name = "character1" };
        lives.character2Sprite = new Sprite { name = "character2" };
        lives.character3Sprite = new Sprite { name = "character3" };
        lives.character4Sprite = new Sprite { name = "character4" };
        lives.character5Sprite = new Sprite { name = "character5" };
        lives.character6Sprite = new Sprite { name = "character6" };

        ui.gamePauseScreen = new GamePauseScreen { screen = Make("GamePauseScreen", c, active: false) };
        ui.RateScreen = Make("RateScreen", c, active: false);
        ui.loadingScreen = new LoadingScreen { screen = Make("LoadingScreen", c, active: false) };
        GameObject gameOver = Make("GameOverScreen", c, active: false);
        GameObject mainMenuButton = Make("MainMenuButton", gameOver.transform);
        UIText("MainText", mainMenuButton.transform, "Main Menu");
        GameObject continueButton = Make("ContinueButton", gameOver.transform);
        continueButton.AddComponent<Button>();
        continueButton.AddComponent<CanvasGroup>();
        UIText("RemainingChancesText", continueButton.transform);
        // The game over screen's continueButton is ContinueButton, which holds the
        // RemainingChancesText child. game.continueButton is a separate object, ContinueOption,
        // under the same screen.
        ui.gameOverScreen = new GameOverScreen { screen = gameOver, mainMenuBtn = mainMenuButton, continueButton = continueButton };
        game.continueButton = Make("ContinueOption", gameOver.transform);
        ui.gameCompleteScreen = new GameCompleteScreen { screen = Make("GameCompleteScreen", c, active: false) };
        ui.selectModePanel = Make("SelectModePanel", c, active: false);
        // The message text sits directly under the canvas, outside every screen, so hiding a
        // screen does not hide it; Show prints its text.
        ui.genericMessageText = UIText("GenericMessageText", c);
        ui.worldSelectionScreen = Make("WorldSelectionScreen", c, active: false);
        // TestUI is shown only in test mode. The level numbers are zero-based indexes:
        // TestClassicLevel5 passes 4 and TestNewLevel2 passes 1.
        ui.testUI = Make("TestUI", c, active: TestMode);
        TestButton("TestClassicLevel5", ui.testUI.transform, GameManager.World.classic, 4, PlayerManager.CurrentControls.underWater);
        TestButton("TestNewLevel2", ui.testUI.transform, GameManager.World.newWorld, 1, PlayerManager.CurrentControls.normal);
        ui.whatsNewPanel = Make("WhatsNewPanel", c, active: false);
        ui.commercialBreakPanel = Make("CommercialBreakPanel", c, active: false);
        ui.infoPopupUnlockAll = Make("InfoPopupUnlockAll", c, active: false);

        GameObject oxygen = Make("OxygenBar", c, active: false);
        UIAnchor oxygenAnchor = oxygen.AddComponent<UIAnchor>();
        // The anchor offsets mirror each other in x, 0.3 from the left and -0.3 from the right,
        // with the same 0.6 in y.
        oxygenAnchor.screenOffsetLeft = new Vector3(0.3f, 0.6f, 0);
        oxygenAnchor.screenOffsetRight = new Vector3(-0.3f, 0.6f, 0);
        Image oxygenImage = oxygen.AddComponent<Image>();
        // The game manager gets the UIAnchor, not the Image. The Image goes to each character's
        // PlayerOxygenBar below, and Show reports this anchor's position.
        game.oxygenBarImage = oxygenAnchor;

        // Holders for what the game spawns, and the prefabs under an inactive holder
        Transform bombs = Make("Bombs").transform, explosions = Make("Explosions").transform, pongBalls = Make("PongBalls").transform;
        // The templates sit under the inactive Prefabs object, so they are inactive in the
        // hierarchy and take no part in play. The root holders Bombs, Explosions and PongBalls are
        // passed to the characters as parents for what is spawned.
        Transform prefabs = Make("Prefabs", active: false).transform;
        GameObject ball = Tagged("PongBall", "PongBall", prefabs, 0, 0, 0.2f, 0.2f, false);
        Body(ball, RigidbodyType2D.Kinematic);
        ball.AddComponent<PongBallScript>();
        // The bullet is tagged Obstacle and is a trigger, like the spikes, and it carries a
        // BulletSpikes Animation child.
        GameObject bullet = Tagged("CannonBullet", "Obstacle", prefabs, 0, 0, 0.3f, 0.3f);
        Body(bullet, RigidbodyType2D.Kinematic);
        CannonBulletScript bulletScript = bullet.AddComponent<CannonBulletScript>();
        bulletScript.bulletUpMoveSpeed = 2f;
        bulletScript.bulletMoveRightSpeed = 2f;
        bulletScript.deathRotateSpeed = 500f;
        Animated("BulletSpikes", bullet.transform);
        GameObject bomb = Make("Bomb", prefabs);
        Box(bomb, 0.2f, 0.2f, true);
        Body(bomb, RigidbodyType2D.Kinematic);
        bomb.AddComponent<BombScript>().moveDownSpeed = 2f;
        GameObject explosion = Tagged("Explosion", "BombExplosion", prefabs, 0, 0, 0.8f, 0.8f);
        Body(explosion, RigidbodyType2D.Kinematic);
        // The same explosion template goes to the game manager here and to each character's
        // DropBombs below.
        game.explosionPrefab = explosion;

        // The worlds
        game.classicWorldParent = World("ClassicWorld", ClassicLevels, true);
        game.newWorldParent = World("NewWorld", NewLevels, false);
        game.allLevels = game.classicWorldParent;
        Transform[] classic = new Transform[ClassicLevels];
        // levelManager.allLevels holds the same 14 classic level objects as classic[]. The new
        // world's levels fill only the local newWorld[] array.
        levelManager.allLevels = new GameObject[ClassicLevels];
        for (int i = 0; i < ClassicLevels; i++)
        {
            classic[i] = game.classicWorldParent.GetChild(i);
            levelManager.allLevels[i] = classic[i].gameObject;
        }
        Transform[] newWorld = new Transform[NewLevels];
        for (int i = 0; i < NewLevels; i++) newWorld[i] = game.newWorldParent.GetChild(i);

        Transform characters = Make("Characters").transform;

        // Classic level 2: the arrow and the falling ceiling
        triggers.arrow = Make("Arrow", classic[0], 1f, 0.5f);
        triggers.w1L2CeilingFall = Animated("CeilingFall", classic[1], 0, 3);

        // Classic level 3: a GameTrigger holding the traps and a cannon
        GameObject trigger = Tagged("L3Trigger", "GameTrigger", classic[2], 0.6f, -0.5f, 0.2f, 1f);
        GameObject longSpike = Tagged("ExtraLongSpike", "Obstacle", trigger.transform, 0, 0, 0.5f, 0.2f);
        // The spike's place is set in world space after Make. With the level and the world at the
        // origin and the trigger at (0.6, -0.5), its local position becomes (-1.328, 3.0).
        longSpike.transform.position = new Vector3(-0.728f, 2.5f, 0);
        // The Animation lets TriggerAnimation's Animation loop play it and lets ResetAll stop it,
        // in addition to the spike script's own calls.
        longSpike.AddComponent<Animation>();
        AnimateExtraLongSpike spikeScript = longSpike.AddComponent<AnimateExtraLongSpike>();
        spikeScript.moveSpeedLeft = 3f;
        spikeScript.moveSpeedRight = 1.5f;
        GameObject cannonObject = Make("Cannon", trigger.transform, -3.5f, 1f);
        CannonScript cannon = cannonObject.AddComponent<CannonScript>();
        cannon.bulletToFire = bullet;
        // The cannon stands at (-2.9, 0.5) in the level, the trigger's (0.6, -0.5) plus its own
        // (-3.5, 1). Its reference points are children: the fire point 0.3 above, the right-most
        // point 7 to the right at x 4.1, and the up and down limits 1.5 to either side.
        cannon.bulletFirePos = Make("FirePos", cannonObject.transform, 0, 0.3f).transform;
        cannon.rightMostPos = Make("RightMostPos", cannonObject.transform, 7f, 0).transform;
        cannon.upMax = Make("UpMax", cannonObject.transform, 0, 1.5f).transform;
        cannon.downMin = Make("DownMin", cannonObject.transform, 0, -1.5f).transform;
        MoveObjectTowardsPosition movingBlock = Make("MovingBlock", trigger.transform, -3.852f, 0.388f).AddComponent<MoveObjectTowardsPosition>();
        movingBlock.speed = 2f;
        WaterVerticalFollow water = Make("RisingWater", trigger.transform, 0, 0.048f).AddComponent<WaterVerticalFollow>();
        water.speed = 0.5f;
        water.offestY = -0.3f;
        GameObject pipeWater = Make("PipeWater", trigger.transform, -2f, 2f);
        pipeWater.AddComponent<MovePipeWater>().moveSpeed = 1f;
        Make("PipePoint1", pipeWater.transform, 1f, 0);
        Make("PipePoint2", pipeWater.transform, 1f, -1f);
        GameObject fireStick = Make("FireStick", trigger.transform, 2f, 2f);
        fireStick.AddComponent<RotateCircularSpike>().rotateSpeed = 200f;
        W1L13FireBallAddForce fire = fireStick.AddComponent<W1L13FireBallAddForce>();
        fire.forceX = 100f;
        fire.forceY = 100f;
        // Seven kinematic fireballs hang in a line to the left of the stick, 0.34 apart: FireBall0
        // at -0.34 and FireBall6 at -2.38.
        for (int i = 0; i < 7; i++) Body(Make("FireBall" + i, fireStick.transform, -0.34f * (i + 1), 0), RigidbodyType2D.Kinematic);
        GameObject star = Make("MovingStar", trigger.transform, -1f, 3f);
        W2L14MovingStar starScript = star.AddComponent<W2L14MovingStar>();
        starScript.moveSpeed = 1f;
        starScript.rotateSpeed = 90f;
        // startPos and points are world positions taken now. The star stands at (-0.4, 2.5), so
        // its points are (0.1, 2.5) and (0.6, 2.5).
        starScript.startPos = star.transform.position;
        starScript.points = new[] { star.transform.position + new Vector3(0.5f, 0, 0), star.transform.position + new Vector3(1f, 0, 0) };

        // Classic level 4: the pong platform with its joystick, standing on the spawn point
        GameObject pong = Make("PongPlatform", classic[3], 0, -0.9f);
        Box(pong, 1.2f, 0.2f);
        PongManager pongManager = pong.AddComponent<PongManager>();
        Make("BallSpawn", pong.transform, 0, 1.2f);
        GameObject joystick = Make("PongJoystick", pong.transform, 0, 0.4f);
        joystick.tag = "PongJoystick";
        joystick.AddComponent<PolygonCollider2D>().isTrigger = true;
        triggers.pongPlatform = pongManager;
        // The start position is read from the platform's world position, (0, -0.9), after it is
        // placed, and ResetAll puts the platform back there.
        triggers.pongPlatformStartPos = pong.transform.position;
        triggers.pongJoystickTrigger = joystick.GetComponent<PolygonCollider2D>();
        triggers.moveBlockFromTopToBlock = Animated("BlockFromTop", classic[3], 0, 3);
        GameObject leftEnd = Make("BallReachedLeftEnd", classic[3], -2.5f, 0);
        triggers.triggerWhenBallReachedLeftEnd = Box(leftEnd, 0.3f, 0.3f, true);
        // The left-end trigger starts disabled, and TurnOnTriggerWhenBallReachedLeftEnd enables
        // it.
        triggers.triggerWhenBallReachedLeftEnd.enabled = false;

        // Classic levels 7 and 8: breathing spots. Level 9 starts at the x where level 8 was left, by
        // its finish, so its submarine pickup, Level9Reached, breakable tile and finish lie beyond.
        Tagged("L_6PlaceToBreathe1", "Untagged", classic[6], -1.5f, -0.5f, 0.6f, 1f);
        Tagged("L_7PlaceToBreathe1", "Untagged", classic[7], -1.5f, -0.5f, 0.6f, 1f);
        Tagged("L_7DecrementOxygen", "Untagged", classic[7], -2.2f, -0.5f, 0.4f, 1f);
        // This is classic[8], Level9, the level ResetAll means by classic level 8, and ResetAll
        // reactivates this pickup.
        triggers.level8Submarine = Tagged("SubmarinePickup", "Submarine", classic[8], 3.6f, -0.5f, 0.5f, 0.5f);
        Tagged("Level9Reached", "Untagged", classic[8], 4.2f, -0.5f, 0.3f, 1f);
        // The tile is solid, and ResetAll reactivates every BreakTiles object when its level is
        // reset.
        Tagged("Tile", "WallColliders", classic[8], 4.8f, -0.9f, 0.5f, 0.2f, false).AddComponent<BreakTiles>();
        // Find succeeds here because World gives every level except the last a Finish child.
        classic[8].Find("Finish").localPosition = new Vector3(5.7f, -0.25f, 0);

        // Classic levels 12 and 13: ice; level 12 also has the shrinking ice block
        Tagged("L_11IceTrigger", "GameTrigger", classic[10], 0f, -0.5f, 0.2f, 1f);
        Tagged("L_12IceTrigger", "GameTrigger", classic[11], 0f, -0.5f, 0.2f, 1f);
        // The ice triggers carry the GameTrigger tag like L3Trigger, and the ice block is shrunk
        // through W1L11DecrementScale.
        triggers.w1L11IceBlock = Make("IceBlock", classic[10], -1f, 1f).transform;

        // The last classic level: the end text, the top bricks and the end buttons
        Transform end = classic[ClassicLevels - 1];
        game.endText = Make("EndText", end, 0, 1.5f).AddComponent<TextMesh>();
        game.endText.text = "THE END?";
        game.lastLevelTopBricksParent = Make("TopBricks", end, 0, 4f).transform;
        for (int i = 0; i < 5; i++)
        {
            // Five kinematic bricks stand one unit apart, from x -2 to 2, 4 above the level.
            GameObject brick = Make("Brick" + i, game.lastLevelTopBricksParent, -2f + i, 0);
            Box(brick, 0.9f, 0.4f);
            Body(brick, RigidbodyType2D.Kinematic);
        }
        game.UsedBricksParent = Make("UsedBricks", end).transform;
        GameObject endButtons = Make("EndButtons", end, 2f, 0.5f);
        endButtons.AddComponent<EndButtonsManager>().boxCollider2D = Box(endButtons, 0.5f, 0.5f, true);

        // New world level 8: the animation-event targets; level 15: the riding platform
        triggers.w2L8SpikeLeftToRight = Animated("SpikeLeftToRight", newWorld[7], 0, 2);
        triggers.w2L8BrickWithButton = Animated("BrickWithButton", newWorld[7], 1, 2);
        GameObject ride = Make("W2L15Platform", newWorld[14], 0, -0.85f);
        Box(ride, 1.2f, 0.2f);
        Body(ride, RigidbodyType2D.Kinematic);
        W2L15PlatMoveHandler rideScript = ride.AddComponent<W2L15PlatMoveHandler>();
        rideScript.moveSpeed = 1f;
        // startPos is the platform's world position, (0, -0.85). normalParent is the Characters
        // holder, the same object each character gets as realParent.
        rideScript.startPos = ride.transform.position;
        rideScript.pointsL15 = new[] { new Vector3(0, 0.5f, 0), new Vector3(2.5f, 0.5f, 0) };
        rideScript.normalParent = characters.gameObject;

        // The six characters
        Transform[] all = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            all[i] = Character("Character" + (i + 1), characters, oxygenAnchor, oxygenImage, ball, bomb, explosion, bombs, explosions, pongBalls, pong, pongManager).transform;
        }
        game.character1 = all[0]; game.character2 = all[1]; game.character3 = all[2];
        game.character4 = all[3]; game.character5 = all[4]; game.character6 = all[5];
        // All six characters are built inactive; at the start the first is the player and its
        // PlayerManager is the game manager's playerManager.
        game.player = all[0];
        game.playerManager = all[0].GetComponent<PlayerManager>();
        game.testModeOn = TestMode;
        game.editModeOn = EditMode;
        game.usePauseOverride = PauseOverride;
        game.canPlay10LivesMode = false;

        GameObject sharing = Make("CharacterForSharing", active: false);
        sharing.AddComponent<SpriteRenderer>();
        share.characterForSharing = sharing;
    }

    /// <summary>
    /// The component carries the world, the zero-based level index and the controls for one test
    /// button.
    /// </summary>
    static void TestButton(string name, Transform parent, GameManager.World world, int level, PlayerManager.CurrentControls controls)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>();
        TestLevelsData data = button.AddComponent<TestLevelsData>();
        data.world = world;
        data.levelNum = level;
        data.controls = controls;
    }

    // Levels stand at the same place, one shown at a time: the spawn point, a floor with a step on
    // the ground layer, spikes to the left and, but on the last level, the finish to the right.
    static Transform World(string name, int count, bool active)
    {
        // Only Level1 of each world is active. In each level the floor, 12 wide and 0.5 high at y
        // -1.25, has its top at -1.0, the step at x 1.4 rises to -0.5, and the spawn point is at
        // -0.3, above both.
        Transform world = Make(name, active: active).transform;
        for (int i = 0; i < count; i++)
        {
            Transform level = Make("Level" + (i + 1), world, active: i == 0).transform;
            Make("SpawnPoint", level, 0, -0.3f);
            GameObject floor = Make("Floor", level, 0, -1.25f);
            floor.layer = GroundLayer;
            Box(floor, 12f, 0.5f);
            GameObject step = Make("Step", level, 1.4f, -0.75f);
            step.layer = GroundLayer;
            Box(step, 0.4f, 0.5f);
            Tagged("Spikes", "Obstacle", level, -3f, -0.85f, 0.5f, 0.3f);
            // With count 14, Level1 to Level13 get a Finish at x 3.5 whose 2-high trigger spans y
            // -1.25 to 0.75.
            if (i < count - 1) Tagged("Finish", "FinishTag", level, 3.5f, -0.25f, 0.5f, 2f);
        }
        return world;
    }

    static GameObject Character(string name, Transform parent, UIAnchor oxygenAnchor, Image oxygenImage, GameObject ball, GameObject bomb,
        GameObject explosion, Transform bombs, Transform explosions, Transform pongBalls, GameObject pong, PongManager pongManager)
    {
        // The character is built inactive on the player layer, which Register set to ignore the
        // DoesntCollideWithPlayer layer. The 0.7 scale shrinks every collider below in world
        // units, so the 0.6 by 1 standing box becomes 0.42 by 0.7.
        GameObject o = Make(name, parent, active: false);
        o.layer = PlayerLayer;
        o.transform.localScale = new Vector3(0.7f, 0.7f, 1);
        Rigidbody2D rb = Body(o, RigidbodyType2D.Dynamic);
        rb.gravityScale = 1.4f;
        PlayerManager pm = o.AddComponent<PlayerManager>();
        pm.normalBoxCollider = Box(o, 0.6f, 1f);
        pm.crouchBoxCollider = Box(o, 0.6f, 0.6f, false, -0.2f);
        pm.swimmingBoxCollider = Box(o, 0.9f, 0.6f);
        pm.rightPollygonCollider = o.AddComponent<PolygonCollider2D>();
        pm.leftPollygonCollider = o.AddComponent<PolygonCollider2D>();
        // A constant downward force of 0.4 acts on top of gravity, which this body scales by 1.4.
        o.AddComponent<ConstantForce2D>().force = new Vector2(0, -0.4f);
        pm.playerAnimator = o.AddComponent<Animator>();
        pm.playerSprite = o.AddComponent<SpriteRenderer>();
        JumpModifier jump = o.AddComponent<JumpModifier>();
        jump.fallMultiplier = 2f;
        jump.jumpModifier = 2f;
        o.AddComponent<UnderwaterJumpModifier>();
        PlayerOxygenBar oxygen = o.AddComponent<PlayerOxygenBar>();
        oxygen.oxygenBar = oxygenAnchor;
        oxygen.oxygenBarImage = oxygenImage;
        oxygen.colorGradient = new Gradient();
        DropBombs drop = o.AddComponent<DropBombs>();

        // The three ground checks sit at -0.45, just inside the bottom of the 1-high standing box
        // at -0.5: one centred and two 0.25 to either side.
        pm.groundCheck = Make("GroundCheck", o.transform, 0, -0.45f).transform;
        pm.groundCheckLeft = Make("GroundCheckLeft", o.transform, -0.25f, -0.45f).transform;
        pm.groundCheckRight = Make("GroundCheckRight", o.transform, 0.25f, -0.45f).transform;
        // The submarine starts hidden, and the bomb drop point is its child, 0.5 below it.
        GameObject submarine = Make("Submarine", o.transform, active: false);
        pm.submarineImage = Make("SubmarineImage", submarine.transform);
        pm.allBodyParts = new[] { Make("Body", o.transform) };

        pm.jumpForce = 6f;
        pm.jumpTime = 0.3f;
        // The mask holds only the ground layer's bit, the layer World gives the floor and the
        // step; if Ground were layer 8, the mask would be 256.
        pm.whatIsGround = 1 << GroundLayer;
        pm.distToDetectGround = 0.1f;
        pm.distLeftRightRay = 0.3f;
        pm.maxTimeToJumpAfterGrounded = 0.1f;
        pm.maxMoveSpeed = 2.2f;
        // All six characters share the ball, bomb and explosion templates, the pong platform and
        // the holders, while each gets its own components.
        pm.ballPrefab = ball;
        pm.ballForceX = 0f;
        pm.ballForceY = 3f;
        pm.pongPlatform = pong;
        pm.pongPlatformManager = pongManager;
        // realParent is the Characters holder, which Show compares with the player's parent.
        pm.realParent = parent;
        pm.pongBallParent = pongBalls;
        pm.underWaterForceY = 1.5f;
        pm.underWaterCrouchForceY = -1.5f;
        pm.constantForceJump = 0.5f;
        pm.constantForceModifyTime = 0.3f;
        pm.maxDashTime = 0.3f;
        pm.upSpeedSubmarine = 1.5f;

        drop.bombPrefab = bomb;
        drop.bombParent = bombs;
        drop.bombDropPos = Make("BombDropPos", submarine.transform, 0, -0.5f).transform;
        drop.explosionPrefab = explosion;
        drop.explosionParent = explosions;
        return o;
    }
}
