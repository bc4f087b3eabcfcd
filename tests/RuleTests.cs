/*
 * Pins down the branches the job tests rest on, grouped by area: saved progress for each world,
 * the rate prompt, swimming, ice and ledge controls, lives and continues, trap resets and the paid
 * store path. Every class inherits the fresh preferences and scene from GameTest. Several tests
 * reach a branch directly by setting a preference or a singleton field before or between commands,
 * such as a saved level index, RemoveAds, a single remaining life or unavailable videos.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class ProgressRules : GameTest
{
    [Fact]
    public void AReplayResumesAtTheFurthestLevel_EachWorldOnItsOwn()
    {
        // The new world's save key is set to 7 first. The classic run then saves 5 under its own
        // key, and returning to the menu and picking the new world must resume at 7 while the
        // classic save stays at 5.
        PlayerPrefs.SetInt("savelevelhard1", 7);
        StartWorld();
        JumpToLevel(4);
        Assert.Equal(4, Game.currentLevel);
        Do("click GameManager.LoadNextLevel");
        Assert.Equal(5, PlayerPrefs.GetInt("savelevel1"));

        Do("click UIManager.ReloadGame", "click GameManager.OnClick1LifeMode", "click GameManager.SetupGame new", "click GameManager.LoadNextLevel");
        Assert.Equal(7, Game.currentLevel);
        Assert.Equal("8", Game.levelNumberText.text);
        Assert.Equal(5, PlayerPrefs.GetInt("savelevel1"));
    }

    [Fact]
    public void TheRatePromptShowsOnce_OnlyOnline_FromClassicLevelThree()
    {
        StartWorld();
        // Two finishes from the start reach index 2 without the prompt.
        Do("click GameManager.LoadNextLevel", "click GameManager.LoadNextLevel", "wait 70");
        Assert.False(Shown("RateScreen"));

        // The third finish is offline, so it must neither show the prompt nor set Rate. The
        // fourth, online, shows it and stops time.
        Do("offline", "click GameManager.LoadNextLevel", "wait 70");
        Assert.False(Shown("RateScreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));

        Do("online", "click GameManager.LoadNextLevel", "wait 70");
        Assert.True(Shown("RateScreen"));
        Assert.Equal(0f, Time.timeScale);
        // After declining, another finish keeps the prompt hidden and time running, so it shows
        // only once.
        Do("click UIManager.NoRate", "click GameManager.LoadNextLevel", "wait 70");
        Assert.False(Shown("RateScreen"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ClassicLevelsFiveToNineSwim_SixStartsAtOxygen045_TenClearsBombs()
    {
        StartWorld();
        // Index 4 still walks. The next finish switches to swimming, and the one after that starts
        // the bar at 0.45.
        JumpToLevel(4);
        Assert.Equal(PlayerManager.CurrentControls.normal, Player.currentControls);
        Do("click GameManager.LoadNextLevel");
        Assert.Equal(PlayerManager.CurrentControls.underWater, Player.currentControls);
        Do("click GameManager.LoadNextLevel");
        Assert.Equal(0.45f, Player.GetComponent<PlayerOxygenBar>().oxygenLeft, 2);

        // A bomb is placed under the bomb parent by hand, so reaching index 10 has something to
        // clear.
        DropBombs drops = Player.GetComponent<DropBombs>();
        Object.Instantiate(drops.bombPrefab, Vector3.zero, Quaternion.identity).transform.SetParent(drops.bombParent);
        JumpToLevel(10);
        Assert.Equal(0, drops.bombParent.childCount);
    }
}

public class DeathRules : GameTest
{
    [Fact]
    public void WithAdsRemoved_ALevelRestartsWhileLivesRemain_ThenGameOverShowsTheContinuesLeft()
    {
        // RemoveAds is set before the scene loads, so the game starts with thirty lives. A death
        // then skips the break and the interstitial and restarts with 29.
        PlayerPrefs.SetString("RemoveAds", "Yes");
        StartWorld();
        Assert.Equal(30, LivesManager.instance.currentLives);
        int shown = AdsAll.Instance.interstitialsShown;
        Do("key A down", "wait 80", "key A up");
        Assert.False(Shown("CommercialBreakPanel"));
        Do("wait 50");
        Assert.False(Player.dead);
        Assert.Equal(29, LivesManager.instance.currentLives);
        Assert.Equal(shown, AdsAll.Instance.interstitialsShown);

        // With lives set to 1, the next death is the last. The game over screen appears only
        // between 30 and 70 waits after it, noting two chances while keeping the continue button
        // inactive in this ad-free run.
        LivesManager.instance.currentLives = 1;
        Do("key A down", "wait 80", "key A up", "wait 30");
        Assert.False(Shown("GameOverScreen"));
        Do("wait 40");
        Assert.True(Shown("GameOverScreen"));
        Assert.True(Player.dead);
        Assert.Equal("[ 2 Remaining ]", UI.gameOverScreen.continueButton.transform.Find("RemainingChancesText").GetComponent<Text>().text);
        Assert.False(UI.gameOverScreen.continueButton.activeSelf);
    }

    /// <summary>
    /// Holds left long enough to die on the level these tests start from, then waits for the game
    /// over screen.
    /// </summary>
    static void DieOnTheLastNewLevel() => Do("key A down", "wait 80", "key A up", "wait 60");

    [Fact]
    public void EachContinueSpendsAChance_TheButtonIsDisabledAtZero_AndNoVideoShowsTheMessage()
    {
        // Same setup as the job test: index 18 saved, so LoadNextLevel lands on the last new-world
        // level.
        PlayerPrefs.SetInt("savelevelhard1", 18);
        StartWorld("new");
        Do("click GameManager.LoadNextLevel", "wait 10");
        DieOnTheLastNewLevel();
        // Each continue spends one of the two chances. At zero the button is no longer
        // interactable and is drawn at half opacity.
        Do("click UIManager.ContinueByWatchingAd", "wait 30");
        DieOnTheLastNewLevel();
        Assert.Equal("[ 1 Remaining ]", Find("RemainingChancesText").GetComponent<Text>().text);
        Do("click UIManager.ContinueByWatchingAd", "wait 30");
        DieOnTheLastNewLevel();
        Assert.Equal("[ 0 Remaining ]", Find("RemainingChancesText").GetComponent<Text>().text);
        Assert.False(UI.gameOverScreen.continueButton.GetComponent<Button>().interactable);
        Assert.Equal(0.5f, UI.gameOverScreen.continueButton.GetComponent<CanvasGroup>().alpha);

        // With no video available, calling the ad manager directly must show the apology and leave
        // the game over screen up, with no loading screen and the player still dead.
        AdsAll.Instance.videosAvailable = false;
        Do("click MainAdManager.StartShowingAd");
        Assert.StartsWith("Sorry, Video is not available", UI.genericMessageText.text);
        Assert.True(Shown("GameOverScreen"));
        Assert.False(Shown("LoadingScreen"));
        Assert.True(Player.dead);
    }
}

public class ControlRules : GameTest
{
    // Puts the player on the step and walks it off the right edge, stopping on the first airborne frame.
    static void WalkOffTheStep()
    {
        StartWorld();
        // Placed on the step at x 1.4 and y -0.1. Twenty waits let the body settle before walking
        // right.
        Game.player.position = new Vector3(1.4f, -0.1f, 0);
        Do("wait 20", "key D down");
        // Advances one wait at a time, so callers start from the first airborne moment. The loop
        // is capped at 30 waits.
        for (int i = 0; i < 30 && Player.grounded; i++) Do("wait 1");
        Do("key D up");
        Assert.False(Player.grounded);
    }

    [Fact]
    public void AJumpJustAfterLeavingALedgeStillCounts()
    {
        WalkOffTheStep();
        // Two waits after leaving the edge, a jump must still launch at more than 4 upward.
        Do("wait 2", "key Space down", "wait 1");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 4f);
    }

    [Fact]
    public void APressInTheAirFiresOnLanding_WhileHeld()
    {
        WalkOffTheStep();
        // Eight waits after the edge is too late for a ledge jump, so the press gives no upward
        // speed. The loop then waits up to 40 more for the held press to fire on landing, below y
        // -0.5.
        Do("wait 8", "key Space down", "wait 1");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y <= 0f);
        for (int i = 0; i < 40 && Player.GetComponent<Rigidbody2D>().velocity.y <= 0f; i++) Do("wait 1");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 4f);
        Assert.True(PlayerPos.y < -0.5f);

        WalkOffTheStep();
        // Releasing before landing drops the press: the player lands and rests with zero vertical
        // speed.
        Do("wait 8", "key Space down", "wait 1", "key Space up", "wait 40");
        Assert.True(Player.grounded);
        Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void OnIceThePlayerSpeedsUpAndSlides_WithEachIceLevelsValues()
    {
        StartWorld();
        JumpToLevel(9);
        // From index 9, an offline finish reaches an ice level with normal controls, acceleration
        // 7 and deceleration 5.
        Do("offline", "click GameManager.LoadNextLevel", "wait 30");
        Assert.Equal(PlayerManager.CurrentControls.normal, Player.currentControls);
        Assert.True(Player.onIce);
        Assert.Equal(7f, Player.iceAcceleration);
        Assert.Equal(5f, Player.iceDeacceleration);
        // The distance covered from x 0 in the first three waits is the slow step. A later
        // three-wait span must cover more, showing built-up speed, and the player keeps sliding
        // left after release.
        Do("key A down", "wait 3");
        float slowStep = -PlayerPos.x;
        Do("wait 20");
        float x = PlayerPos.x;
        Do("wait 3", "key A up");
        Assert.True(x - PlayerPos.x > slowStep);
        x = PlayerPos.x;
        Do("wait 5");
        Assert.True(PlayerPos.x < x);

        // The next ice level uses 6 and 2.2. Reloading the game clears onIce.
        Do("click GameManager.LoadNextLevel", "wait 15");
        Assert.Equal(6f, Player.iceAcceleration);
        Assert.Equal(2.2f, Player.iceDeacceleration, 3);
        Do("click UIManager.ReloadGame");
        Assert.False(Player.onIce);
    }

    [Fact]
    public void UnderWater_JumpsSwapTheSinkingForce_AndCrouchDashesDown()
    {
        StartWorld();
        JumpToLevel(5);
        // One Space press lifts the player and sets the sinking force to 0.5. Twenty waits later
        // it is back to -0.4.
        Do("key Space down", "wait 1", "key Space up");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 1f);
        Assert.Equal(0.5f, Player.GetComponent<ConstantForce2D>().force.y);
        Do("wait 20");
        Assert.Equal(-0.4f, Player.GetComponent<ConstantForce2D>().force.y);
        Do("wait 30");
        // Crouching cuts the vertical speed by more than 1.4 at once and starts a dash timer.
        float rising = Player.GetComponent<Rigidbody2D>().velocity.y;
        Do("key S down", "wait 1", "key S up");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < rising - 1.4f);
        Assert.True(Player.GetComponent<UnderwaterJumpModifier>().dashTimeLeft > 0f);
    }

    [Fact]
    public void BreathingSpotsRefillAndStopTheDrain_LeavingStartsItAgain()
    {
        StartWorld();
        JumpToLevel(6);
        PlayerOxygenBar oxygen = Player.GetComponent<PlayerOxygenBar>();
        // On index 6, walking left and waiting keeps the bar full at 1. Walking away to the right
        // lets it fall below 0.95.
        Do("key A down", "wait 60", "key A up", "wait 60");
        Assert.Equal(1f, oxygen.oxygenLeft);
        Do("key D down", "wait 60", "key D up", "wait 30");
        Assert.True(oxygen.oxygenLeft < 0.95f);
    }
}

public class TrapRules : GameTest
{
    [Fact]
    public void RestartingALevelPutsItsTrapsBack()
    {
        StartWorld();
        JumpToLevel(2);
        // The traps on index 2 are set off first, adding cannon shots. The restart must undo each
        // change: shots removed, spike idle, the stick at speed 200 with its fireball kinematic at
        // its start offset, and the block back in place.
        Do("key D down", "wait 20", "key D up", "wait 70");
        Assert.True(Find("Cannon").transform.childCount > 4);
        Do("click GameManager.RestartAtSameLevel", "wait 1");
        Assert.Equal(4, Find("Cannon").transform.childCount);
        Assert.False(Find("ExtraLongSpike").GetComponent<Animation>().isPlaying);
        Transform fireStick = Find("FireStick").transform;
        Assert.Equal(200f, fireStick.GetComponent<RotateCircularSpike>().rotateSpeed);
        Assert.Equal(RigidbodyType2D.Kinematic, fireStick.GetChild(0).GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(new Vector3(-0.335f, -0.031f, 0), fireStick.GetChild(0).localPosition);
        Assert.Equal(new Vector3(-3.852f, 0.388f, 0), Find("MovingBlock").transform.localPosition);

        JumpToLevel(3);
        // On index 3, the restart must put the pong platform back at (0, -0.9, 0) with the player
        // parented to it again.
        Do("key D down", "wait 20", "key D up", "click GameManager.RestartAtSameLevel", "wait 30");
        Assert.Equal(new Vector3(0, -0.9f, 0), Find("PongPlatform").transform.position);
        Assert.Same(Find("PongPlatform").transform, Game.player.parent);
    }

    [Fact]
    public void ThePongJoystickAttaches_ADMoveThePaddle_SFiresABallThatKills()
    {
        StartWorld();
        JumpToLevel(3);
        // The player starts parented to the platform, so D moves the paddle and the player
        // together. S fires one ball, which kills within 60 waits.
        Transform platform = Find("PongPlatform").transform;
        Assert.Same(platform, Game.player.parent);
        Assert.True(Find("BlockFromTop").GetComponent<Animation>().isPlaying);
        Do("key D down", "wait 20", "key D up");
        Assert.True(platform.position.x > 1f);
        Assert.Equal(platform.position.x, PlayerPos.x, 1);

        Do("key S down", "wait 1", "key S up");
        Assert.Equal(1, Find("PongBalls").transform.childCount);
        Do("wait 60");
        Assert.True(Player.dead);
        Assert.Equal(9, LivesManager.instance.currentLives);
    }

    [Fact]
    public void SpaceJumpsOffThePongPlatformAndDropsThroughIt()
    {
        StartWorld();
        JumpToLevel(3);
        // Space returns the player to realParent and moves the platform to a layer that does not
        // collide with the player, so the player falls to about y -0.65.
        Do("key Space down", "wait 1", "key Space up", "wait 30");
        Assert.Same(Player.realParent, Game.player.parent);
        Assert.Equal(LayerMask.NameToLayer("DoesntCollideWithPlayer"), Find("PongPlatform").layer);
        Assert.Equal(-0.65f, PlayerPos.y, 1);
    }

    [Fact]
    public void TheSubmarinePickupDropsBombsThatBreakTiles_ARestartShowsBothAgain()
    {
        StartWorld();
        JumpToLevel(7);
        // Level 9 starts at the x where level 8's finish was reached, and swimming on takes the pickup.
        Do("offline", "key D down", "key Space down", "wait 1", "key Space up", "wait 40", "key S down", "wait 1", "key S up", "wait 130", "key D up", "wait 60");
        // Index 8 gives submarine controls, with the pickup taken. Holding Space for 20 waits
        // lifts the player more than 0.4.
        Assert.Equal(8, Game.currentLevel);
        Assert.Equal(PlayerManager.CurrentControls.submarine, Player.currentControls);
        Assert.False(Shown("SubmarinePickup"));
        Assert.True(Player.grounded);
        float y = PlayerPos.y;
        Do("key Space down", "wait 20", "key Space up");
        Assert.True(PlayerPos.y > y + 0.4f);
        // Moved to (4.8, 2.2), the player waits 150 for the tile to be gone without dying.
        Game.player.position = new Vector3(4.8f, 2.2f, 0);
        Do("wait 150");
        Assert.False(Shown("Tile"));
        Assert.False(Player.dead);

        // A restart brings back both the pickup and the tile.
        Do("click GameManager.RestartAtSameLevel");
        Assert.True(Shown("SubmarinePickup"));
        Assert.True(Shown("Tile"));
    }

    [Fact]
    public void TheRidingPlatformCarriesThePlayer()
    {
        StartWorld("new");
        // The new world keeps its progress under savelevelhard1, so that key must be given here.
        // On index 14 the player rides the platform past x 1 within 150 waits.
        JumpToLevel(14, "savelevelhard1");
        Transform platform = Find("W2L15Platform").transform;
        Assert.Same(platform, Game.player.parent);
        Do("wait 150");
        Assert.True(platform.position.x > 1f);
        Assert.Equal(platform.position.x, PlayerPos.x, 1);
    }
}

public class StoreRules : GameTest
{
    [Fact]
    public void APaidPurchaseRemovesAds_GivingThirtyLivesAndEveryCharacter()
    {
        LoadGame();
        // Paying is switched on only after the scene loads. After 250 waits RemoveAds is Yes, the
        // game scene is active, and lives rise to thirty with the larger bar.
        Store.SetPaidForTest(true);
        Do("click UIManager.StartPurchasing removeads", "wait 250");
        Assert.Equal("Yes", PlayerPrefs.GetString("RemoveAds"));
        Assert.Equal("Game", Engine.ActiveScene);
        Assert.Equal(30, LivesManager.instance.maxLives);
        Assert.True(LivesManager.instance.livesBarParent20.activeSelf);
        // Child 4 of each character entry is hidden, and selecting index 5 then puts character6 in
        // play.
        Assert.All(CharacterSelection.Instance.characterUIObject, entry => Assert.False(entry.transform.GetChild(4).gameObject.activeSelf));
        Do("click UIManager.ClickToTurnOnCharacterSelectionScreen", "click CharacterSelection.SelectACharacter 5");
        Assert.Same(Game.character6, Game.player);
    }
}
