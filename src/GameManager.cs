/*
 * Runs the level flow of the game. It picks the active character and world, moves the player
 * through level objects under a world parent, and handles death, restart, continue and the ending
 * sequence. Each level is a child of allLevels whose own first child marks the spawn point, and
 * currentLevel indexes the active one. The input handlers forward to the PlayerManager that
 * SetActiveCharacter caches. Progress per world is saved in PlayerPrefs and lets LoadNextLevel
 * skip ahead, while deaths go through an ad break or the lives count back into RestartAtSameLevel
 * or the game over screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Firebase.Analytics;

/// <summary>
/// Groups the game over screen with its buttons and continue state, so they can be filled in the
/// inspector as one serialized block.
/// </summary>
[System.Serializable]
public class GameOverScreen
{
	public GameObject screen;
	public bool isScreenOn;
    public GameObject mainMenuBtn;
    public GameObject continueButton;
    public GameObject remainingChancesToUseContinueGameobject;
    /// <summary>
    /// Defaults to 2 continues; a value set in the inspector replaces it.
    /// </summary>
    public int noOfChancesLeftToUseContinue = 2;
}

/// <summary>
/// Inspector block for the pause screen and whether it is showing.
/// </summary>
[System.Serializable]
public class GamePauseScreen
{
	public GameObject screen;
	public bool isScreenOn;
}



public class GameManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake with no check for an existing instance, so other scripts can reach the
    /// manager only after Awake has run, and the latest Awake wins.
    /// </summary>
    public static GameManager instance; 
	/// <summary>
	/// Zero-based index of the active child under allLevels; the level label shows it plus one, so
	/// index 0 reads "1".
	/// </summary>
	public int currentLevel = 0;
	public Transform classicWorldParent;
	public Transform newWorldParent;
	/// <summary>
	/// Starts as the inspector value that Awake scans; SetupGame and TestModePlayLevel then point
	/// it at either the classic or the new world parent.
	/// </summary>
	public Transform allLevels;
	/// <summary>
	/// Whichever of the six character transforms SetActiveCharacter last chose; its PlayerManager
	/// is cached in playerManager.
	/// </summary>
	public Transform player;
    public PlayerManager playerManager;

	public Transform character1;
	public Transform character2;
	public Transform character3;
	public Transform character4;
	public Transform character5;
	public Transform character6;

	public Vector3 startPosition;
    
    public Transform lastLevelTopBricksParent;
    public Transform UsedBricksParent;
    public GameObject shakeText;

    public bool isGameOver;
	public GameObject allHealthImageParent;
    public bool gameRunning = false;

    /// <summary>
    /// Consumed by OnClick10LivesMode: one click while it is true enters gameplay and sets it back
    /// to false.
    /// </summary>
    public bool canPlay10LivesMode = false;
    public string gameMode;
    public GameObject canvas;
    public GameObject referenceImages;


    public GameObject continueButton;
    /// <summary>
    /// Counts deaths since the last full restart; GameOveGameManager raises and logs it, and
    /// RestartGameFromStart sets it back to 0.
    /// </summary>
    public int noOfTimesDieBeforeWatchingAd = 0;
    /// <summary>
    /// Set to 1 by OnClick1LifeMode; deaths in GameOveGameManager take lives through LivesManager
    /// instead.
    /// </summary>
    private int currentLives = 10;

    public Text levelNumberText;

	public GameObject explosionPrefab;

	public World currentWorld = World.classic;

	/// <summary>
	/// Cleared on every level load, restart and reset.
	/// </summary>
	public bool dontResetCamera = false;
	public bool isWatchingAd = false;
	public bool editModeOn = false;
	public bool testModeOn = false;
	public UIAnchor oxygenBarImage;

	public bool usedContinueButton = false;

	public TextMesh endText;

	private string errorStr = "Error!!!";
	private string finalText = "You were not supposed to be still alive. \nThis is just the start\nNew Levels next week.....";

	/// <summary>
	/// Raised once for each brick that StartFallingBricks releases.
	/// </summary>
	private int numDestroyedBlocks = 0;

	public bool usePauseOverride = false;
	/// <summary>
	/// Static, so the last state applied by PauseOverride is shared; OnApplicationPause compares
	/// against it so it acts only when the pause state really changes.
	/// </summary>
	private static bool _isPaused;
	private bool _pass1leveltoCallRateScreen;

	#region SavedLevels
	string _savelevel = "savelevel1";
	string _savelevelhard = "savelevelhard1";

	/// <summary>
	/// Highest classic level index reached, read from and written to PlayerPrefs on every access;
	/// GetInt gives 0 for a key that was never saved, so a fresh install starts at level 0.
	/// </summary>
	int _level
	{
		set
		{
			PlayerPrefs.SetInt(_savelevel, value);
		}
		get
		{
			return PlayerPrefs.GetInt(_savelevel);
		}
	}
	/// <summary>
	/// Same as _level but for the new world, under its own key.
	/// </summary>
	int _levelhard
	{
		set
		{
			PlayerPrefs.SetInt(_savelevelhard, value);
		}
		get
		{
			return PlayerPrefs.GetInt(_savelevelhard);
		}
	}
	#endregion

	#region LocalNotification

	/// <summary>
	/// Cancels every pending notification first, so repeated calls (one per LoadNextLevel) do not
	/// stack. It then queues reminders 3 hours, 1 day, 3 days and about 5.3 days ahead.
	/// </summary>
	public void ScheduleCustom()
	{
		CancelAll();
		ScheduleCustom(3600 * 3);
		ScheduleCustom(86400);
		ScheduleCustom(259200);
		ScheduleCustom(459200);
	}

	public void ScheduleCustom(float time)
	{
		// Id is a random int from 0 up to but not including int.MaxValue; time is read as seconds,
		// so 86400 gives a one-day delay.
		var notificationParams = new Assets.SimpleAndroidNotifications.NotificationParams
		{
			Id = UnityEngine.Random.Range(0, int.MaxValue),
			Delay = TimeSpan.FromSeconds(time),
			Title = "Are you free? :)",
			Message = "Make your brain exericise with Trap? :)",
			Ticker = "Ticker",
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Heart,
			SmallIconColor = new Color(0, 0.5f, 0),
			LargeIcon = "app_icon"
		};
		Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(notificationParams);
	}


	public void CancelAll()
	{
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
	}


	#endregion

	/// <summary>
	/// Waits one second of scaled time before asking UIManager for the rate screen.
	/// </summary>
	IEnumerator CallShowRate()
	{
		yield return new WaitForSeconds(1);
        UIManager._instance.CallRateScreen();
	}																																																								



    private void Awake()
    {


        instance = this;

        // Takes the first active child as the current level; if no child is active, currentLevel
        // keeps its inspector value.
        for (int i = 0; i < allLevels.childCount; i++)
        {
            if (allLevels.GetChild(i).gameObject.activeSelf)
            {
                currentLevel = i;
                break;
            }

        }

		// Needs AnimationTriggerManager.instance to exist already when this Awake runs.
		AnimationTriggerManager.instance.SetPlayer(player);

		isWatchingAd = false;
        canvas.SetActive(true);
        levelNumberText.text = "1";


        // Test mode and edit mode both mark the game as running. Test mode and a normal start hide
        // the player, while edit mode goes straight to the gameplay screen and leaves the player
        // as it is.
        if (testModeOn)
        {
            gameRunning = true;
            canvas.SetActive(true);
            player.gameObject.SetActive(false);
            
        }
        else if (editModeOn)
        {
            gameRunning = true;
            canvas.SetActive(true);
            UIManager._instance.ToggleMainMenuScreen(false);
            UIManager._instance.SetGameplayScreen(true);
        }
        else
        {
            gameRunning = false;
            canvas.SetActive(true);
            player.gameObject.SetActive(false);
        }




    }

    // Use this for initialization
    void Start () {


	}

    /// <summary>
    /// Returns everything to the state before a world was chosen: lives full, player reset, every
    /// level but the first of each world reset and hidden, the classic world showing at level 0,
    /// and the menu rebuilt through UIManager.Start.
    /// </summary>
    public void RestartGameFromStart()
    {
		Camera.main.GetComponent<CameraShake>().shakeDuration = 0;


		SoundManager._instance.StopPlayingMainMusic();
		

		LivesManager.instance.SetLivesToMax();


		player.GetComponent<PlayerManager>().ResetPlayer();
		player.GetComponent<PlayerManager>().onIce = false;


		// The loops start at 1, so child 0 of each world is neither reset nor hidden; the classic
		// one is shown again below and the new world is hidden as a whole.
		for (int i = 1; i < classicWorldParent.transform.childCount; i++)
		{

			AnimationTriggerManager.instance.ResetAll(i, World.classic);

			classicWorldParent.transform.GetChild(i).gameObject.SetActive(false);


		}

		for (int i = 1; i < newWorldParent.transform.childCount; i++)
		{

			AnimationTriggerManager.instance.ResetAll(i, World.newWorld);

			newWorldParent.transform.GetChild(i).gameObject.SetActive(false);


		}

		AnimationTriggerManager.instance.HideArrow();

		player.GetComponent<PlayerManager>().SwitchControls(PlayerManager.CurrentControls.normal);


        classicWorldParent.transform.GetChild(0).gameObject.SetActive(true);


		classicWorldParent.gameObject.SetActive(true);

		newWorldParent.gameObject.SetActive(false);


        isWatchingAd = false;
        gameRunning = false;
        canvas.SetActive(true);
        player.gameObject.SetActive(false);
        currentLevel = 0;
        levelNumberText.text = "1";
		UIManager._instance.Start();
        noOfTimesDieBeforeWatchingAd = 0;
		Camera.main.transform.position = new Vector3(0, 0, -10);





    }
   

    /// <summary>
    /// Hides all six characters, then picks one by id: 0 to 4 map to character1 to character5, and
    /// any other value, such as 5 or -1, falls to character6.
    /// </summary>
    public void SetActiveCharacter(int _id)
    {

		



		character1.gameObject.SetActive(false);
		character2.gameObject.SetActive(false);
		character3.gameObject.SetActive(false);
		character4.gameObject.SetActive(false);
		character5.gameObject.SetActive(false);
		character6.gameObject.SetActive(false);

		LivesManager.instance.SetLivesSprite(_id);

        switch (_id)
        {
            case 0:
                player = character1;
                break;
            case 1:
                player = character2;
                break;
			case 2:
				player = character3;
				break;
			case 3:
				player = character4;
				break;
			case 4:
				player = character5;
				break;
			default:
				player = character6;
				break;
        }
      

        // The input handlers call the cached playerManager, and the oxygen bar and trigger manager
        // are pointed at the new player, so all three follow the same character.
        playerManager = player.GetComponent<PlayerManager>();
		// Edit mode plays at once, so the chosen character is shown.
		if (editModeOn)
			player.gameObject.SetActive(true);

		oxygenBarImage.objectToFollow = player;
		AnimationTriggerManager.instance.SetPlayer(player);

    }

	/// <summary>
	/// Starts play in a world. With no network it shows a message and returns before any state
	/// changes. Otherwise "classic" picks the classic world, any other string picks the new world,
	/// and play begins at level 0.
	/// </summary>
	public void SetupGame(string type)
	{

        

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            TextAppear._ShowMeesergerText("Connect internet to load level!", new Vector3(0, 0, 0), TextAppear._COLORRED, TextAppear._MOVE_UP, 3);

            return;
        }

        UIManager._instance.StartGame();

        player.gameObject.SetActive(true);

		if (type == "classic") {

			currentWorld = World.classic;
			allLevels = classicWorldParent;
			newWorldParent.gameObject.SetActive (false);
		} else {

			currentWorld = World.newWorld;
			allLevels = newWorldParent;
			classicWorldParent.gameObject.SetActive (false);
		}

        currentLevel = 0;
		allLevels.GetChild (currentLevel).gameObject.SetActive (true);
        
        allLevels.gameObject.SetActive(true);
		// Child 0 of a level is its spawn marker; the player is placed there before and again
		// after ResetPlayer, so it ends on the marker whatever ResetPlayer does to its position.
		player.transform.position = allLevels.GetChild(currentLevel).transform.GetChild (0).transform.position;
		player.GetComponent<PlayerManager> ().ResetPlayer();
		player.transform.position = allLevels.GetChild(currentLevel).transform.GetChild (0).transform.position;


	}
	

		public void OnClick10LivesMode()
		{
			if(canPlay10LivesMode)
			{
		            UIManager._instance.GoToMainGameplayScreenFromMainMenuScreen();
		            canPlay10LivesMode = false;
		        }
		    }

			/// <summary>
			/// Enters gameplay at once with currentLives set to 1; unlike the ten-lives button, it
			/// has no gate.
			/// </summary>
			public void OnClick1LifeMode()
			{

		        UIManager._instance.GoToMainGameplayScreenFromMainMenuScreen();
		        currentLives = 1;
    }

	/// <summary>
	/// Swaps the current level for the next one and moves the next level's spawn marker to the
	/// player's x, keeping its y and z, so the player carries its horizontal position across.
	/// </summary>
	public void W1L78ShowNextLevel()
	{
		allLevels.GetChild (currentLevel).gameObject.SetActive (false);
		allLevels.GetChild (currentLevel+1).gameObject.SetActive (true);
		allLevels.GetChild (currentLevel + 1).GetChild (0).position = new Vector3 (player.transform.position.x, allLevels.GetChild (currentLevel + 1).GetChild (0).position.y, allLevels.GetChild (currentLevel + 1).GetChild (0).position.z);
		player.position = allLevels.GetChild (currentLevel+1).GetChild(0).position;

	}


    /// <summary>
    /// Updates only the index and the label; no level object is shown or hidden.
    /// </summary>
    public void SetCurrentLevel(int _levelNum)
    {
        currentLevel = _levelNum;
        levelNumberText.text = (currentLevel + 1).ToString();
    }

	/// <summary>
	/// Advances to the next level of the current world, or jumps to the saved progress if the
	/// player is behind it. It then applies the classic world's per-level control rules and shows
	/// the new level at its spawn.
	/// </summary>
	public void LoadNextLevel()
	{

		// Rescheduling on every level change pushes the reminders forward from now.
		ScheduleCustom();

		player.transform.SetParent (player.GetComponent<PlayerManager> ().realParent);
		if (currentLevel <= allLevels.childCount) {
			dontResetCamera = false;
			player.GetComponent<DropBombs> ().StopDroppingBombs ();
            
            
            
			allLevels.GetChild (currentLevel).gameObject.SetActive (false);


			if (currentWorld == World.classic) {
				
				// Behind saved progress, the player jumps there without saving: at index 2 with 5
				// saved, the new index is 5. Otherwise the level steps forward and is saved: at 5
				// with 5 saved, both become 6.
				if (currentLevel < _level) {
					currentLevel = _level;
				} else {



					currentLevel++;
					_level = currentLevel;

					// Happens only in the classic world and only when the step sets new progress;
					// any new level from index 3 up asks for the rate screen after one second.
					if(currentLevel >= 3)
					{
						StartCoroutine(CallShowRate());

					}

				}

			} else {



				if (currentLevel < _levelhard) {
					currentLevel = _levelhard;

				} else
				{

					currentLevel++;
					_levelhard = currentLevel;
				}
			}

			FirebaseAnalytics.LogEvent ("Level", "level", " " + currentLevel);

			// Level 8 takes the player's x for its spawn marker, as W1L78ShowNextLevel does.
			if (currentWorld == World.classic && currentLevel == 8) {
				allLevels.GetChild (currentLevel).GetChild (0).position = new Vector3 (player.transform.position.x, allLevels.GetChild (currentLevel).GetChild (0).position.y, allLevels.GetChild (currentLevel).GetChild (0).position.z);
			}
			//Start Game play
			if (currentWorld == World.classic) {
				// Indexes 5 to 9 get underwater controls, index 10 returns to normal controls and
				// clears bombs, and index 6 also starts with its oxygen at 0.45.
				if (currentLevel > 4 && currentLevel < 10) {
					player.GetComponent<PlayerManager> ().SwitchControls (PlayerManager.CurrentControls.underWater);

				}

				if (currentLevel == 10) {
					player.GetComponent<DropBombs> ().DestroyBombsAndExplosions ();
					player.GetComponent<PlayerManager> ().SwitchControls (PlayerManager.CurrentControls.normal);
				}


				if (currentLevel == 6) {
					player.GetComponent<PlayerOxygenBar> ().SetOxygen (0.45f);
				}

			}
			//End Game play
			levelNumberText.text = (currentLevel + 1).ToString ();



            // The level is shown only once the index is final, so the spawn marker read next
            // belongs to the level just loaded.
            allLevels.GetChild(currentLevel).gameObject.SetActive(true);
            player.position = (allLevels.GetChild(currentLevel).GetChild(0).position);
            GameStatsScript._instance.IncrementLevelOfPlayer();
            Camera.main.GetComponent<CameraShake>().shakeDuration = 0;
        }
        

    }

    public void InterstitialNotAvailableRestartGame()
    {
        RestartAtSameLevel();
    }

	/// <summary>
	/// Handles a death: it counts and logs it, takes a life, shakes the camera for the given
	/// duration and stops the game. It then either goes through an ad break or checks the remaining
	/// lives.
	/// </summary>
	public void GameOveGameManager(float _shakeDuration)
	{

		noOfTimesDieBeforeWatchingAd++;
		FirebaseAnalytics.LogEvent("Die", "die", " " + noOfTimesDieBeforeWatchingAd);

        LivesManager.instance.Decrement1Life();
		Camera.main.GetComponent<CameraShake>().shakeDuration = _shakeDuration;

        SoundManager._instance.StopPlayingMainMusic();
		SoundManager._instance.PlayCharacterActionClip(SoundManager._instance.dieDound);


        isGameOver = true;
		gameRunning = false;



		// A death cancels any ending text that StartFallingBricks has queued.
		CancelInvoke("ShowFinalTextLater");

        continueButton.SetActive(true);

		// Unless the "RemoveAds" pref holds "Yes", the break panel shows and one second later
		// RestartLevelAfterShowAds restarts the level; this path does not look at the lives count.
		if (PlayerPrefs.GetString ("RemoveAds") != "Yes") {
			UIManager._instance.ToggleCommericalBreakPanel(true);
			
			Invoke("RestartLevelAfterShowAds", 1);
			
		}

		else{
            
            // Without ads, a remaining life restarts the level after 0.8 s; with none left, the
            // continue button is hidden and game over opens.
            if (LivesManager.instance.CheckIfLivesLeft())
            {
               
                
                Invoke("RestartAtSameLevel", 0.8f);
            }
            
            else
            {
				continueButton.SetActive(false);
				UIManager._instance.StartGameOver();
               
              
            }
		}
	}

    /// <summary>
    /// Shows the interstitial, hides the break panel and restarts at the current level.
    /// </summary>
    public void RestartLevelAfterShowAds()
    {
       
        AdsAll.Instance.ShowInterstitial();
        UIManager._instance.ToggleCommericalBreakPanel(false);
        RestartAtSameLevel();
    }


    public void SetTimescaleToZero()
    {
        Time.timeScale = 0;
    }

   /// <summary>
   /// Game over with no continue option offered.
   /// </summary>
   public void GameOverW2EndLevel()
    {
		continueButton.SetActive(false);
        UIManager._instance.StartGameOver();
    }

    /// <summary>
    /// Puts the player back at the current level's spawn with triggers reset, music on and the
    /// gameplay screen up; unlike ResetLevel, it does not refill lives.
    /// </summary>
    public void RestartAtSameLevel()
    {

		// At classic index 7, the next level is hidden again, its spawn marker is aligned to the
		// player's x and its triggers are reset. The general steps below still move the player to
		// index 7's own spawn.
		if (currentWorld == World.classic && currentLevel == 7) {
			
			player.GetComponent<PlayerManager> ().SwitchControls (PlayerManager.CurrentControls.underWater);
			allLevels.GetChild (currentLevel).gameObject.SetActive (true);
			allLevels.GetChild (currentLevel+1).gameObject.SetActive (false);
			allLevels.GetChild (currentLevel + 1).GetChild (0).position = new Vector3 (player.transform.position.x, allLevels.GetChild (currentLevel + 1).GetChild (0).position.y, allLevels.GetChild (currentLevel + 1).GetChild (0).position.z);
			player.position = allLevels.GetChild (currentLevel+1).GetChild(0).position;

			dontResetCamera = false;
			AnimationTriggerManager.instance.ResetAll (currentLevel + 1, currentWorld);
		}


		dontResetCamera = false;
		Camera.main.GetComponent<CameraShake>().shakeDuration = 0;
		AnimationTriggerManager.instance.ResetAll (currentLevel, currentWorld);




		SoundManager._instance.StartPlayingMainMusic();

		player.GetComponent<PlayerManager>().ResetPlayer();
		player.position = (allLevels.GetChild(currentLevel).GetChild(0).position);
		NativeShare._instance.characterForSharing.SetActive(false);
        isGameOver = false;
        gameRunning = true;

      
        UIManager._instance.SetGameplayScreen(true);
        

    }

	/// <summary>
	/// Spawn marker of the current level, which is child 0 of its level object.
	/// </summary>
	public Vector3 GetCharacterStartPos(){

		return allLevels.GetChild (currentLevel).GetChild (0).position;
	}

    /// <summary>
    /// Same restart as RestartAtSameLevel, but it also refills lives and hides the game over
    /// screen; HeyzapTest calls it after a rewarded continue.
    /// </summary>
    public void ResetLevel()
    {


		if (currentWorld == World.classic && currentLevel == 7) {

			player.GetComponent<PlayerManager> ().SwitchControls (PlayerManager.CurrentControls.underWater);
			allLevels.GetChild (currentLevel).gameObject.SetActive (true);
			allLevels.GetChild (currentLevel+1).gameObject.SetActive (false);
			allLevels.GetChild (currentLevel + 1).GetChild (0).position = new Vector3 (player.transform.position.x, allLevels.GetChild (currentLevel + 1).GetChild (0).position.y, allLevels.GetChild (currentLevel + 1).GetChild (0).position.z);
			player.position = allLevels.GetChild (currentLevel+1).GetChild(0).position;

			dontResetCamera = false;
			AnimationTriggerManager.instance.ResetAll (currentLevel + 1, currentWorld);
		}



		dontResetCamera = false;
		LivesManager.instance.SetLivesToMax();
		player.position = (allLevels.GetChild(currentLevel).GetChild(0).position);


        Camera.main.GetComponent<CameraShake>().shakeDuration = 0;
		AnimationTriggerManager.instance.ResetAll (currentLevel, currentWorld);




		SoundManager._instance.StartPlayingMainMusic();
		player.GetComponent<PlayerManager>().ResetPlayer();
      
        player.position = (allLevels.GetChild(currentLevel).GetChild(0).position);

        UIManager._instance.ToggleGameOverScreen(false);
        
        UIManager._instance.SetGameplayScreen(true);
        isGameOver = false;
        gameRunning = true;

    }


    /// <summary>
    /// Starts the ending: bricks fall while the end text is erased and replaced by the error text,
    /// and the camera shakes at 0.02 with a duration of 1000.
    /// </summary>
    public void SelfDestruct()
    {
        
        StartCoroutine(StartFallingBricks());
		StartCoroutine(HideEndText());
		Camera.main.GetComponent<CameraShake>().shakeDuration = 1000;
		Camera.main.GetComponent<CameraShake>().shakeAmount = 0.02f;
    }

    /// <summary>
    /// Removes the last character every 0.01 s until endText is empty, then types the error.
    /// </summary>
    public IEnumerator HideEndText()
    {
		while (true) {
			String text = endText.text;
		text = text.Remove(text.Length - 1);
			endText.text = text;

		// The text is checked after each removal, so "ab" takes two steps, and the error typing
		// starts in the same frame the text becomes empty.
		if (text.Length == 0)
        {

            StartCoroutine(ShowEndTextError());
            
            yield break;
        }

		yield return new WaitForSeconds (0.01f);
		}

    }

    /// <summary>
    /// Types errorStr one character at a time with 0.1 s between characters and no wait after the
    /// last, so its 8 characters take 0.7 s.
    /// </summary>
    public IEnumerator ShowEndTextError()
    {

		for (int length = 1; length <= errorStr.Length; length++) {
		String tempText= errorStr.Substring(0, length);
		endText.text = tempText;

		if (tempText.Length != errorStr.Length)
		{
			yield return new WaitForSeconds(0.1f);
		}
		}

    }

    /// <summary>
    /// Types finalText the same way, at 0.15 s per character.
    /// </summary>
    public IEnumerator ShowFinalText()
    {

		for (int length = 1; length <= finalText.Length; length++) {
		String tempText= finalText.Substring(0, length);
		endText.text = tempText;

		if (tempText.Length != finalText.Length)
		{
			yield return new WaitForSeconds(0.15f);
		}
		}

    }

    public IEnumerator StartFallingBricks()
    {
        // A random brick drops every 0.1 s; the ending text is queued only when the
        // last brick has left the top parent and the player is alive.
        while (true) {
        // The int overload of Random.Range excludes the upper bound, so r is a valid child index
        // while any brick remains.
        var r = UnityEngine.Random.Range(0, lastLevelTopBricksParent.transform.childCount);
        lastLevelTopBricksParent.GetChild(r).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        // Reparenting removes the brick from the top parent, so the count drops by one per step;
        // 20 bricks end the loop after 20 steps, about 1.9 s.
        lastLevelTopBricksParent.GetChild(r).SetParent(UsedBricksParent);

		numDestroyedBlocks++;

        if (lastLevelTopBricksParent.childCount == 0)
        {
            if (isGameOver == false)
                Invoke("ShowFinalTextLater", 4f);
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Target of the delayed Invoke from StartFallingBricks; GameOveGameManager cancels it by name,
    /// so the name must match.
    /// </summary>
    public void ShowFinalTextLater()
    {
        StartCoroutine(ShowFinalText());
    }

	/// <summary>
	/// Jumps to the level and control scheme stored on the clicked button's TestLevelsData,
	/// switching worlds as needed.
	/// </summary>
	public void TestModePlayLevel(Button button)
	{
		TestLevelsData data = button.GetComponent<TestLevelsData>();

		UIManager._instance.StartGame();

		player.gameObject.SetActive(true);

		if (data.world == World.classic) {

			currentWorld = World.classic;
			allLevels = classicWorldParent;
			newWorldParent.gameObject.SetActive (false);
		} else {

			currentWorld = World.newWorld;
			allLevels = newWorldParent;
			classicWorldParent.gameObject.SetActive (false);
		}

		allLevels.gameObject.SetActive(true);


        dontResetCamera = false;
        player.GetComponent<DropBombs>().StopDroppingBombs();



        // Hides whichever child of the chosen world sits at the old index before currentLevel
        // changes.
        allLevels.GetChild(currentLevel).gameObject.SetActive(false);
		currentLevel = data.levelNum;

		player.GetComponent<PlayerManager> ().SwitchControls (data.controls);

            levelNumberText.text = (currentLevel + 1).ToString();



            allLevels.GetChild(currentLevel).gameObject.SetActive(true);
            player.position = (allLevels.GetChild(currentLevel).GetChild(0).position);

    }

    // Update is called once per frame
    void Update () {

      
	   // Keyboard A, D, Space and S map to the same press and release handlers as the on-screen
	   // buttons.
	   if (Input.GetKeyDown(KeyCode.A))
        {
           
            LeftButtonDown();
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            LeftButtonUp();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            RightButtonDown();
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            RightButtonUp();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            JumpButtonDown();
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            JumpButtonUp();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            CrouchButtonDown();
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            CrouchButtonUp();
        }


    }

    /// <summary>
    /// Each handler forwards to the cached playerManager, so input follows the character that
    /// SetActiveCharacter last chose.
    /// </summary>
    public void LeftButtonDown()
    {
        playerManager.LeftButtonDown();
    }

    public void LeftButtonUp()
    {
        playerManager.LeftButtonUp();
    }

    public void RightButtonDown()
    {
        playerManager.RightButtonDown();
    }

    public void RightButtonUp()
    {
        playerManager.RightButtonUp();
    }

    public void JumpButtonDown()
    {
        playerManager.JumpButtonDown();
    }

    public void JumpButtonUp()
    {
        playerManager.JumpButtonUp();
    }

    public void CrouchButtonDown()
    {
        playerManager.CrouchButtonDown();
    }

    public void CrouchButtonUp()
    {
        playerManager.CrouchButtonUp();
    }

    /// <summary>
    /// Acts only when usePauseOverride is set and the new state differs from the last one applied.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (usePauseOverride && isPaused != _isPaused)
        {
            PauseOverride(isPaused);
        }
    }

    public static void PauseOverride(bool pause)
    {
        // Mute or unmute the volume
        AudioListener.volume = (pause ? 0 : 1);

        // Pause the game or reset the time scale
        Time.timeScale = (pause ? 0 : 1F);
        _isPaused = pause;
    }


    /// <summary>
    /// Time.timeScale is global and survives a scene load, so it is restored to 1 before the scene
    /// at build index 0 is reloaded.
    /// </summary>
    public void ResetGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Explicit values 0 and 1; classic is the default for currentWorld.
    /// </summary>
    public enum World
    {
        classic = 0,
        newWorld = 1
    }

}
