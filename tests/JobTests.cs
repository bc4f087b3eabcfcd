/*
 * Drives each feature of the game end to end, as a player would, through the commands GameTest
 * provides. A test loads a scene or starts a world, sends clicks, key presses, taps and waits
 * through Do, then reads the resulting scene objects, saved preferences and engine records such as
 * opened URLs, share text and queued notifications. xUnit builds a fresh GameTest for each test,
 * so each test starts from empty preferences and cleared input. Many tests rely on fixed
 * positions, such as the spawn at x 0 and the step just past it. If a level's layout or the wait
 * counts change, several traces break together.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One short test for each job of the game, driven as a player drives it.
public class JobTests : GameTest
{
    [Fact]
    public void Splash_LoadsTheGameAfterFourSeconds_AndSixTapsLoadTheBlackScreen()
    {
        // Scene index 0 is the splash. The switch to the game falls between the two waits: the
        // first check still sees the logo after 230, and the second sees the game after 245 in
        // total.
        SceneManager.LoadScene(0);
        Do("wait 230");
        Assert.Equal("Logo", Engine.ActiveScene);
        Do("wait 15");
        Assert.Equal("Game", Engine.ActiveScene);

        // Reloading scene 0 restarts the splash, so the tap count starts from zero. Five taps must
        // leave the logo up and the sixth must open the black screen, which pins the count
        // exactly.
        SceneManager.LoadScene(0);
        for (int i = 0; i < 5; i++) Do("tap 960 540");
        Assert.Equal("Logo", Engine.ActiveScene);
        Do("tap 960 540");
        Assert.Equal("BlackScreen", Engine.ActiveScene);
    }

    [Fact]
    public void MainMenu_ShowsStats_TheSavedCharacter_AndTenLives()
    {
        // The selection is saved before the scene loads, so the menu must read it at startup.
        // Index 2 maps to character3 and to the third entry in the selection list.
        PlayerPrefs.SetInt("SelectedCharacter", 2);
        LoadGame();
        Assert.True(Shown("MainMenuScreen"));
        // The padding spaces are part of the expected labels. Fresh preferences give level 1, no
        // experience and best stage 0.
        Assert.Equal("LV   1", UI.mainMenuScreen.levelOfPlayerText.text);
        Assert.Equal("0   EXP", UI.mainMenuScreen.totalExperienceGainedText.text);
        Assert.Equal("BEST STAGE   0", UI.mainMenuScreen.bestStageUnlockedText.text);
        Assert.Same(Game.character3, Game.player);
        Assert.Equal("Selected", CharacterSelection.Instance.characterUIObject[2].transform.Find("SelectButton").Find("Text").GetComponent<Text>().text);
        // Without a RemoveAds value the game starts with ten lives and the ten-slot bar. The paid
        // case in StoreRules expects thirty.
        Assert.Equal(10, LivesManager.instance.currentLives);
        Assert.True(LivesManager.instance.liveBarParent10.activeSelf);
    }

    [Fact]
    public void ModeAndWorld_OpenWorldSelection_AndStartTheFirstLevelAtItsSpawn()
    {
        LoadGame();
        // The ten-lives button leaves the main menu showing, while the one-life button opens world
        // selection.
        Do("click GameManager.OnClick10LivesMode");
        Assert.True(Shown("MainMenuScreen"));
        Do("click GameManager.OnClick1LifeMode");
        Assert.True(Shown("WorldSelectionScreen"));
        Do("click UIManager.OnClickBackInWorldSelection");
        Assert.True(Shown("MainMenuScreen"));
        Assert.False(Shown("WorldSelectionScreen"));

        // Offline, choosing a world must not start play: the message appears, the player stays
        // inactive and the game is not running.
        Do("offline", "click GameManager.OnClick1LifeMode", "click GameManager.SetupGame classic", "wait 1");
        Assert.True(Shown("MessageText"));
        Assert.False(Game.player.gameObject.activeSelf);
        Assert.False(Game.gameRunning);

        // Back online, world selection is still open, so the new world can be picked directly.
        // After 30 waits the player stands grounded at the spawn's x of 0, checked to two decimal
        // places.
        Do("online", "click GameManager.SetupGame new", "wait 30");
        Assert.Equal(GameManager.World.newWorld, Game.currentWorld);
        Assert.True(Shown("MainGameplayScreen"));
        Assert.True(Game.gameRunning);
        Assert.Equal(0f, PlayerPos.x, 2);
        Assert.True(Player.grounded);
    }

    [Fact]
    public void Moving_WalksStopsAtTheStep_JumpsOverIt_AndCrouches()
    {
        StartWorld();
        // Holding right for 30 waits brings the player against the step, at about x 0.9 to one
        // decimal place.
        Do("key D down", "wait 30");
        Assert.Equal(0.9f, PlayerPos.x, 1);
        // Three waits after Space the player is airborne. Holding it 17 more before release gives
        // enough height to clear the step, which the landing beyond x 1.6 confirms.
        Do("key Space down", "wait 3");
        Assert.False(Player.grounded);
        Do("wait 17", "key Space up", "wait 30", "key D up", "wait 20");
        Assert.True(PlayerPos.x > 1.6f);
        Assert.True(Player.grounded);

        // Crouching swaps the two colliders by the next frame.
        Do("key S down", "wait 1");
        Assert.True(Player.crouchBoxCollider.enabled);
        Assert.False(Player.normalBoxCollider.enabled);
        // The start x is kept so that ten waits of walking left can be checked to cover more than
        // 0.3 units. The walk must also flip the sprite by making the x scale negative.
        float x = PlayerPos.x;
        Do("key S up", "key A down", "wait 10", "key A up");
        Assert.True(PlayerPos.x < x - 0.3f);
        Assert.True(Player.transform.localScale.x < 0);
    }

    [Fact]
    public void FinishingALevel_OpensTheNextOne_AndSavesProgress()
    {
        StartWorld();
        // The same run as the move test, carried on to the finish. Afterwards the index is 1 while
        // the label reads 2, only Level(1) is active, the classic save key holds the index, the
        // player level is 2 and four notifications are pending.
        Do("key D down", "wait 30", "key Space down", "wait 20", "key Space up", "wait 60", "key D up");
        Assert.Equal(1, Game.currentLevel);
        Assert.Equal("2", Game.levelNumberText.text);
        Assert.True(Level(1).gameObject.activeSelf);
        Assert.False(Level(0).gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("savelevel1"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelOfPlayer"));
        Assert.Equal(4, Assets.SimpleAndroidNotifications.NotificationManager.pending.Count);
    }

    [Fact]
    public void Dying_TakesALife_Tumbles_ShowsTheBreakAndAnInterstitial_ThenRestarts()
    {
        StartWorld();
        // The count is read before dying, so the later check measures only this death's
        // interstitial.
        int shown = AdsAll.Instance.interstitialsShown;
        Do("key A down", "wait 80", "key A up");
        Assert.True(Player.dead);
        // One life is lost: ten become nine, and the last slot, child 9, is hidden.
        Assert.Equal(9, LivesManager.instance.currentLives);
        Assert.False(LivesManager.instance.liveBarParent10.transform.GetChild(9).gameObject.activeSelf);
        Assert.True(Shown("CommercialBreakPanel"));
        Assert.True(Camera.main.GetComponent<CameraShake>().shakeDuration > 0);
        // The z rotation is sampled now and compared five waits later, to show the body is
        // tumbling rather than frozen.
        float angle = Player.transform.rotation.eulerAngles.z;
        Do("wait 5");
        Assert.NotEqual(angle, Player.transform.rotation.eulerAngles.z);

        // Sixty more waits let the break and one interstitial finish. The level then restarts,
        // with the player alive at x 0 again.
        Do("wait 60");
        Assert.Equal(shown + 1, AdsAll.Instance.interstitialsShown);
        Assert.False(Shown("CommercialBreakPanel"));
        Assert.False(Player.dead);
        Assert.Equal(0f, PlayerPos.x, 2);
    }

    [Fact]
    public void ContinueByWatchingAVideo_RestartsTheLevelWithFullLives()
    {
        // Saving index 18 for the new world makes the next LoadNextLevel land on the level
        // DeathRules treats as the last new one. There, one death shows the game over screen with
        // two chances left.
        PlayerPrefs.SetInt("savelevelhard1", 18);
        StartWorld("new");
        Do("click GameManager.LoadNextLevel", "wait 10", "key A down", "wait 80", "key A up", "wait 60");
        Assert.True(Shown("GameOverScreen"));
        Assert.Equal("[ 2 Remaining ]", Find("RemainingChancesText").GetComponent<Text>().text);

        // Continuing spends one chance (2 becomes 1), refills lives to ten and puts the player
        // back on the ground.
        Do("click UIManager.ContinueByWatchingAd", "wait 30");
        Assert.False(Shown("GameOverScreen"));
        Assert.True(Shown("MainGameplayScreen"));
        Assert.Equal(10, LivesManager.instance.currentLives);
        Assert.Equal(1, UI.gameOverScreen.noOfChancesLeftToUseContinue);
        Assert.False(Player.dead);
        Assert.True(Player.grounded);
    }

    [Fact]
    public void MainMenu_FromGameOver_PutsEverythingBack()
    {
        StartWorld();
        // Index 5 is an underwater level, as the oxygen test checks. The reload therefore has to
        // undo swimming controls, the active level and the camera move, as well as the lost life.
        JumpToLevel(5);
        Do("key A down", "wait 80", "key A up", "wait 10");
        // Each assertion below covers one piece of state the run changed. A reset that misses any
        // of them fails here, including the camera's home position of (0, 0, -10).
        Do("click UIManager.ReloadGame", "wait 1");
        Assert.True(Shown("MainMenuScreen"));
        Assert.False(Shown("MainGameplayScreen"));
        Assert.False(Game.player.gameObject.activeSelf);
        Assert.False(Game.gameRunning);
        Assert.Equal("1", Game.levelNumberText.text);
        Assert.Equal(PlayerManager.CurrentControls.normal, Player.currentControls);
        Assert.True(Game.classicWorldParent.GetChild(0).gameObject.activeSelf);
        Assert.False(Game.classicWorldParent.GetChild(5).gameObject.activeSelf);
        Assert.Equal(10, LivesManager.instance.currentLives);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void Oxygen_DrainsInAboutElevenSeconds_AndAnEmptyBarKills()
    {
        StartWorld();
        JumpToLevel(5);
        Assert.Equal(PlayerManager.CurrentControls.underWater, Player.currentControls);
        Assert.True(Shown("OxygenBar"));
        // After 570 waits the bar holds between 0.05 and 0.15 and the player is alive. Seventy
        // more empty it, and the death costs a life, which bounds the drain time from both sides.
        Do("wait 570");
        Assert.InRange(Player.GetComponent<PlayerOxygenBar>().oxygenLeft, 0.05f, 0.15f);
        Assert.False(Player.dead);
        Do("wait 70");
        Assert.True(Player.dead);
        Assert.Equal(9, LivesManager.instance.currentLives);
    }

    [Fact]
    public void Pause_StopsTime_AndResumeRunsItAgain_AndTheOverrideMutesInTheBackground()
    {
        // Set before StartWorld so the scene is built with the override on. The apppause steps at
        // the end depend on it.
        Scenes.PauseOverride = true;
        StartWorld();
        // D is held while paused, so an x still at 0 to three places shows that time stopped, not
        // that input was dropped.
        Do("click UIManager.ClickOnPauseButton", "key D down", "wait 30");
        Assert.True(Shown("GamePauseScreen"));
        Assert.Equal(0f, PlayerPos.x, 3);
        // After resuming, the still-held key moves the player past 0.2 within ten waits.
        Do("click UIManager.ClickToUnPauseGame", "wait 10", "key D up");
        Assert.False(Shown("GamePauseScreen"));
        Assert.True(PlayerPos.x > 0.2f);

        // Going to the background sets both time scale and volume to 0. Coming back sets both to
        // 1.
        Do("apppause true");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Do("apppause false");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void Settings_TurnSoundAndMusicOff_MuteTheSources_AndShowTheMarkers()
    {
        LoadGame();
        // Both settings start on with fresh preferences, so one click each turns them off, saves
        // No and shows the off markers.
        Do("click UIManager.ClickToTurnOnSettingsScreen", "click UIManager.ToggleSoundEffects", "click UIManager.ToggleMusic", "wait 1");
        Assert.Equal("No", PlayerPrefs.GetString("IsSoundOn"));
        Assert.Equal("No", PlayerPrefs.GetString("IsMusicOn"));
        Assert.True(Shown("SoundOff"));
        Assert.True(Shown("MusicOff"));
        Assert.Equal(0f, SoundManager._instance.UIClickSource.volume);
        Assert.Equal(0f, SoundManager._instance.mainMusicSource.volume);

        // The play count is taken first, so turning sound back on can be shown to play exactly one
        // click, using the normal click clip, at full volume.
        int clicks = SoundManager._instance.UIClickSource.playCount;
        Do("click UIManager.ToggleSoundEffects", "wait 1");
        Assert.Equal(clicks + 1, SoundManager._instance.UIClickSource.playCount);
        Assert.Same(SoundManager._instance.UINormalClickClip, SoundManager._instance.UIClickSource.clip);
        Assert.False(Shown("SoundOff"));
        Assert.Equal(1f, SoundManager._instance.UIClickSource.volume);
    }

    [Fact]
    public void Store_LocksCharactersFromThree_AndAnUnpaidPurchaseChangesNothing()
    {
        LoadGame();
        // Index 3 is locked, so selecting it opens the unlock-all popup and leaves character1 in
        // play. Index 1 is free, so it is used at once and saved.
        Do("click UIManager.ClickToTurnOnCharacterSelectionScreen", "click CharacterSelection.SelectACharacter 3");
        Assert.True(Shown("InfoPopupUnlockAll"));
        Assert.Same(Game.character1, Game.player);
        Do("click CharacterSelection.SelectACharacter 1");
        Assert.Same(Game.character2, Game.player);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCharacter"));

        // The base setup leaves the store unpaid. A purchase then shows the panel but writes no
        // RemoveAds value, so the maximum stays at ten lives.
        Do("click UIManager.ClickToTurnOnIAPScreen", "click UIManager.StartPurchasing removeads", "wait 1");
        Assert.True(Shown("RemoveAdsPanel"));
        Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));
        Assert.Equal(10, LivesManager.instance.maxLives);
    }

    [Fact]
    public void Quit_EscapeOpensTheDialog_NoReturns_YesQuits()
    {
        LoadGame();
        // Escape toggles: the first press and release swaps the menu for the quit dialog, and the
        // second brings the menu back.
        Do("key Escape down", "wait 1", "key Escape up", "wait 1");
        Assert.True(Shown("QuitMenuScreen"));
        Assert.False(Shown("MainMenuScreen"));
        Do("key Escape down", "wait 1", "key Escape up", "wait 1");
        Assert.True(Shown("MainMenuScreen"));
        // This time the dialog opened by Escape is closed with its No button. quitCalled is
        // cleared first, so only the Yes click can set it.
        Do("key Escape down", "wait 1", "click UIManager.ClickOnDontQuitGame");
        Assert.True(Shown("MainMenuScreen"));
        Assert.False(Shown("QuitMenuScreen"));
        Application.quitCalled = false;
        Do("click UIManager.ClickOnYesQuitGame");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void RateAndLinks_OpenTheirPages()
    {
        LoadGame();
        // Each of these buttons adds one entry to openedURLs, so Last is always the page the
        // latest click opened.
        Do("click UIManager.CallRateScreen");
        Assert.True(Shown("RateScreen"));
        Do("click UIManager.OnClickRateScreen");
        Assert.False(Shown("RateScreen"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game", Application.openedURLs.Last());
        Do("click UIManager.ClickToGoToTwitterPage");
        Assert.Contains("twitter.com", Application.openedURLs.Last());
        Do("click UIManager.ClickToGoToFacebookPage");
        Assert.Contains("facebook.com", Application.openedURLs.Last());
        Do("click UIManager.OnClickInstagramButton");
        Assert.Contains("instagram.com", Application.openedURLs.Last());
        Do("click UIManager.OnClickWhatsNewButton");
        Assert.True(Shown("WhatsNewPanel"));
        Do("click UIManager.OnCloseWhatsNewPanel");
        Assert.False(Shown("WhatsNewPanel"));
    }

    [Fact]
    public void LevelTraps_ATriggerSetsOffWhatItHolds()
    {
        StartWorld();
        JumpToLevel(2);
        // The spike's starting position is kept so its move to the left can be measured.
        Vector3 spike = Find("ExtraLongSpike").transform.position;
        // Twenty waits of walking right cross the trap trigger, and 90 more let each held trap
        // act.
        Do("key D down", "wait 20", "key D up", "wait 90");
        Assert.True(Find("ExtraLongSpike").GetComponent<Animation>().isPlaying);
        Assert.True(Find("ExtraLongSpike").transform.position.x < spike.x);
        Assert.Equal(RigidbodyType2D.Dynamic, Find("FireBall0").GetComponent<Rigidbody2D>().bodyType);
        // The fire stick stops turning and its fireball push is set to 100. The cannon holds one
        // child beyond the four it has at rest.
        Assert.Equal(0f, Find("FireStick").GetComponent<RotateCircularSpike>().rotateSpeed);
        Assert.Equal(100f, Find("FireStick").GetComponent<W1L13FireBallAddForce>().forceX);
        Assert.Equal(1, Find("Cannon").transform.childCount - 4);
    }

    [Fact]
    public void Ending_SelfDestructDropsEveryBrick_TypesTheErrorThenTheFinalText_AndShakesTheCamera()
    {
        StartWorld();
        JumpToLevel(13);
        // The jump and long walk carry the player past x 3.5 on the last classic level, and the
        // classic save stays at 13.
        Do("key D down", "wait 20", "key Space down", "wait 10", "key Space up", "wait 150", "key D up");
        Assert.True(PlayerPos.x > 3.5f);
        Assert.Equal(13, PlayerPrefs.GetInt("savelevel1"));
        // Within 60 waits every top brick has moved under the used parent (five of them) and
        // fallen below y 3.9. The error text is shown, and a shake longer than 900 has moved the
        // camera off its home position.
        Do("click EndButtonsManager.SelfDestruct", "wait 60");
        Assert.Equal(0, Game.lastLevelTopBricksParent.childCount);
        Assert.Equal(5, Game.UsedBricksParent.childCount);
        Assert.True(Game.UsedBricksParent.GetChild(0).position.y < 3.9f);
        Assert.Equal("Error!!!", Game.endText.text);
        Assert.True(Camera.main.GetComponent<CameraShake>().shakeDuration > 900);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        // The final text takes far longer to appear. After 1200 more waits it must match exactly,
        // line breaks included.
        Do("wait 1200");
        Assert.Equal("You were not supposed to be still alive. \nThis is just the start\nNew Levels next week.....", Game.endText.text);

        Do("click EndButtonsManager.Rate");
        Assert.Contains("play.google.com", Application.openedURLs.Last());
        Do("click EndButtonsManager.MainMenu");
        Assert.True(Shown("MainMenuScreen"));
    }

    [Fact]
    public void TestMode_AButtonStartsItsWorldLevelAndControls_EditModePlaysAtOnce()
    {
        // Test mode shows the level picker. Each button names a world and a level, and
        // TestClassicLevel5 opens index 4 alone with swimming controls.
        Scenes.TestMode = true;
        LoadGame();
        Assert.True(Shown("TestUI"));
        Do("click GameManager.TestModePlayLevel TestClassicLevel5", "wait 5");
        Assert.False(Shown("TestUI"));
        Assert.Equal(4, Game.currentLevel);
        Assert.True(Level(4).gameObject.activeSelf);
        Assert.False(Level(0).gameObject.activeSelf);
        Assert.Equal(PlayerManager.CurrentControls.underWater, Player.currentControls);

        // Edit mode skips the menu: the game is running as soon as the scene loads, and a short
        // walk shows the player is present and moving.
        Scenes.TestMode = false;
        Scenes.EditMode = true;
        LoadGame();
        Assert.True(Game.gameRunning);
        Assert.True(Shown("MainGameplayScreen"));
        Assert.False(Shown("MainMenuScreen"));
        Do("wait 30", "key D down", "wait 10", "key D up");
        Assert.True(Shown(Game.player.name));
        Assert.True(PlayerPos.x > 0.1f);
    }

    [Fact]
    public void Sharing_WritesAPngAndHandsItToTheShareSheet()
    {
        StartWorld();
        JumpToLevel(4);
        // Starting the screenshot places a sharing copy of the character at the position of the
        // level's first child.
        Do("click NativeShare.StartTakingScreenshot");
        Assert.True(Shown("CharacterForSharing"));
        Assert.Equal(Level(4).GetChild(0).position, Find("CharacterForSharing").transform.position);
        // After ten waits, the share text names level 5 for index 4. The saved file's first four
        // bytes are compared with the expected header.
        Do("wait 10");
        Assert.StartsWith("I Reached Level 5 ", ShareSheet.lastText);
        byte[] png = File.ReadAllBytes(ShareSheet.lastImagePath);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
    }

    [Fact]
    public void FpsLabel_FloatingMessage_AndOxygenBarFollowingThePlayer()
    {
        LoadGame();
        // Sixty offline waits are enough for the frame-time label to draw in its ms and fps
        // format, and for the offline message to rise above y 0.4.
        Do("offline", "click GameManager.OnClick1LifeMode", "click GameManager.SetupGame classic", "wait 60");
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.lastLabel);
        TextMesh message = Find("MessageText").GetComponent<TextMesh>();
        Assert.Equal("Connect internet to load level!", message.text);
        Assert.True(message.transform.position.y > 0.4f);
        // After 130 more waits the message has gone.
        Do("wait 130");
        Assert.False(Shown("MessageText"));

        // Back online, the classic world is started again and moved to index 5. The bar's local x
        // is kept so that a walk left can be shown to shift it.
        Do("online", "click GameManager.SetupGame classic");
        JumpToLevel(5);
        Vector3 bar = Find("OxygenBar").transform.localPosition;
        Do("key A down", "wait 20", "key A up", "wait 1");
        Assert.True(Find("OxygenBar").transform.localPosition.x < bar.x);
    }

    [Fact]
    public void StatsAndLevels_AreSavedShownAndDeleted_AndLoadALevelShowsOnlyThatLevel()
    {
        StartWorld();
        // One finish raises the player level to 2, both on the menu label and in preferences.
        // Deleting all preferences then leaves none.
        Do("click GameManager.LoadNextLevel");
        Assert.Equal("LV   2", UI.mainMenuScreen.levelOfPlayerText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelOfPlayer"));
        Do("click GameStatsScript.DeleteAllPlayerPrefs");
        Assert.Empty(PlayerPrefs.All);

        // Only the fourteen level children are checked: LoadALevel 3 must leave exactly one of
        // them active, the one named Level3.
        Do("click LevelManager.LoadALevel 3");
        Assert.Equal(new[] { "Level3" }, Enumerable.Range(0, 14).Select(Level).Where(l => l.gameObject.activeSelf).Select(l => l.name));
    }
}
