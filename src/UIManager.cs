/*
 * Drives the game's menus and in-game overlays through one scene-wide instance that other scripts
 * reach via _instance. Most screens are wrapper objects with an isScreenOn flag and a screen
 * GameObject, and each toggle writes the flag and then activates the object from it, so the flags
 * in Update's Escape handling match what is visible. Settings persist in PlayerPrefs as "Yes"/"No"
 * strings (RemoveAds, IsSoundOn, IsMusicOn), plus an int under "Rate". The pause and rate screens
 * stop time with Time.timeScale 0, and their exit methods set it back to 1. Start gives two
 * continue chances, ContinueByWatchingAd spends them, and StartGameOver shows the count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Firebase.Analytics;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awoken UIManager and can be used from any
    /// Start method.
    /// </summary>
    public static UIManager _instance;

    public MainMenuScreen mainMenuScreen;
    public QuitMenuScreen quitMenuScreen;
    public StoreScreen storeScreen;
    public SettingsScreen settingsScreen;
    public MainGameplayScreen mainGameplayScreen;
    public GamePauseScreen gamePauseScreen;
    public GameObject RateScreen;
    public LoadingScreen loadingScreen;
    public GameOverScreen gameOverScreen;
    public GameCompleteScreen gameCompleteScreen;
    public GameObject selectModePanel;
    /// <summary>
    /// Reset to 1 in both Awake and Start, so every scene load begins with the same value.
    /// </summary>
    public int timeUsedContinue;
    public Text genericMessageText;

    public GameObject worldSelectionScreen;

    public GameObject testUI;

    public GameObject whatsNewPanel;
    public GameObject commercialBreakPanel;
    public GameObject infoPopupUnlockAll;


    private void Awake()
    {
        _instance = this;
        timeUsedContinue = 1;
    }

    /// <summary>
    /// Runs on every scene load, so reloading the scene restores the continue budget and the
    /// default screen layout.
    /// </summary>
    public void Start()
    {
        timeUsedContinue = 1;

        // Gives two ad-funded continues per scene load; StartGameOver greys out the button once
        // this reaches 0.
        gameOverScreen.noOfChancesLeftToUseContinue = 2;

        // In edit mode the screens keep whatever active state the scene has, and only the message
        // text is cleared.
        if (GameManager.instance.editModeOn)
        {
            genericMessageText.text = string.Empty;
        }
        else
        {
            RateScreen.SetActive(false);

            //turn on main menu screen when the scene starts
            mainMenuScreen.isScreenOn = true;
            mainMenuScreen.screen.SetActive(mainMenuScreen.isScreenOn);

            //turn off quit screen
            quitMenuScreen.isScreenOn = false;
            quitMenuScreen.screen.SetActive(quitMenuScreen.isScreenOn);

            //turn off iap store screen
            storeScreen.isScreenOn = false;
            storeScreen.screen.SetActive(storeScreen.isScreenOn);

            //turn off settings screen
            settingsScreen.isScreenOn = false;
            settingsScreen.screen.SetActive(settingsScreen.isScreenOn);

            //turn off main gameplay screen when the scene starts
            mainGameplayScreen.isScreenOn = false;
            mainGameplayScreen.screen.SetActive(mainGameplayScreen.isScreenOn);

            //turn off game pause screen when the scene starts
            gamePauseScreen.isScreenOn = false;
            gamePauseScreen.screen.SetActive(gamePauseScreen.isScreenOn);

            //turn off loading screen when the scene starts
            loadingScreen.isScreenOn = false;
            loadingScreen.screen.SetActive(loadingScreen.isScreenOn);

            //turn off game over screen when the scene starts
            gameOverScreen.isScreenOn = false;
            gameOverScreen.screen.SetActive(gameOverScreen.isScreenOn);

            gameCompleteScreen.isScreenOn = false;
            gameCompleteScreen.screen.SetActive(gameCompleteScreen.isScreenOn);

            //hide remove ads panel if ads have been removed
            if (PlayerPrefs.GetString("RemoveAds") == "Yes")
            {
                storeScreen.removeAdsPanel.SetActive(false);
                storeScreen.characterSelectionPanel.SetActive(true);
                // With ads removed, the ad-based continue button is hidden and the main menu
                // button is moved to local (0, -135) and relabelled over two lines.
                gameOverScreen.mainMenuBtn.transform.localPosition = new Vector3(0f, -135f, 0f);
                gameOverScreen.mainMenuBtn.transform.Find("MainText").GetComponent<Text>().text = "Main\nMenu?";
                gameOverScreen.continueButton.SetActive(false);
            }
            else
            {
                storeScreen.removeAdsPanel.SetActive(true);
                storeScreen.characterSelectionPanel.SetActive(false);
            }

            genericMessageText.text = string.Empty;
        }
    }

    private void Update()
    {
        // Escape only swaps the main menu and the quit prompt. On any other screen it does
        // nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mainMenuScreen.isScreenOn)
            {
                ToggleQuitMenuScreen(true);
                ToggleMainMenuScreen(false);
            }
            else if (quitMenuScreen.isScreenOn)
            {
                ToggleQuitMenuScreen(false);
                ToggleMainMenuScreen(true);
            }
        }
    }

    /// <summary>
    /// Time.timeScale is global and survives a scene load, so it is set back to 1 before scene 0 is
    /// reloaded. Start then applies the no-ads layout.
    /// </summary>
    public void RemoveAdsManually()
    {
        PlayerPrefs.SetString("RemoveAds", "Yes");

        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Each call cancels the pending hide and starts a new 5-second timer, so the text stays up for
    /// 5 seconds after the latest message. Hiding only clears the text and leaves the object
    /// active.
    /// </summary>
    public void ShowAGenericMessage(string message)
    {
        genericMessageText.gameObject.SetActive(true);
        genericMessageText.text = message;

        CancelInvoke("HideGenericMessage");
        Invoke("HideGenericMessage", 5f);
    }

    public void HideGenericMessage()
    {
        CancelInvoke("HideGenericMessage");
        genericMessageText.text = string.Empty;
    }

    /// <summary>
    /// The flag is written before SetActive so that Update's Escape check always agrees with what
    /// is on screen.
    /// </summary>
    public void ToggleQuitMenuScreen(bool isOpen)
    {
        quitMenuScreen.isScreenOn = isOpen;
        quitMenuScreen.screen.SetActive(quitMenuScreen.isScreenOn);
    }

    public void ToggleCommericalBreakPanel(bool isOpen)
    {
        commercialBreakPanel.SetActive(isOpen);
    }

    public void ToggleMainMenuScreen(bool isOpen)
    {
        mainMenuScreen.isScreenOn = isOpen;
        mainMenuScreen.screen.SetActive(mainMenuScreen.isScreenOn);
    }

    void ToggleWorldSelectionScreen(bool isOpen)
    {
        worldSelectionScreen.SetActive(isOpen);
    }

    void ToggleSettingsMenuScreen(bool isOpen)
    {
        settingsScreen.isScreenOn = isOpen;
        settingsScreen.screen.SetActive(settingsScreen.isScreenOn);
    }

    public void ToggleInfoPopupUnlockCharacters(bool isOpen)
    {
        infoPopupUnlockAll.SetActive(isOpen);
    }

    public void ToggleIAPScreen(bool isOpen)
    {
        storeScreen.isScreenOn = isOpen;
        storeScreen.screen.SetActive(storeScreen.isScreenOn);
    }

    public void SetGameplayScreen(bool active)
    {
        mainGameplayScreen.isScreenOn = active;
        mainGameplayScreen.screen.SetActive(active);
    }

    void TogglePauseScreen(bool isOpen)
    {
        gamePauseScreen.isScreenOn = isOpen;
        gamePauseScreen.screen.SetActive(gamePauseScreen.isScreenOn);
    }

    public void ToggleLoadingScreen(bool isOpen)
    {
        loadingScreen.isScreenOn = isOpen;
        loadingScreen.screen.SetActive(loadingScreen.isScreenOn);
    }

    /// <summary>
    /// Called by name through Invoke in StartGameOver, so renaming this method silently stops the
    /// game over screen from appearing.
    /// </summary>
    public void ShowGameOverScreen()
    {
        gameOverScreen.isScreenOn = true;
        gameOverScreen.screen.SetActive(true);
    }

    public void ToggleGameOverScreen(bool isOpen)
    {
        gameOverScreen.isScreenOn = isOpen;
        gameOverScreen.screen.SetActive(gameOverScreen.isScreenOn);
    }

    public void ToggleGameCompleteUI(bool isOpen)
    {
        gameCompleteScreen.isScreenOn = isOpen;
        gameCompleteScreen.screen.SetActive(gameCompleteScreen.isScreenOn);
    }

    public void OnClickWhatsNewButton()
    {
        whatsNewPanel.SetActive(true);
    }

    public void OnCloseWhatsNewPanel()
    {
        whatsNewPanel.SetActive(false);
    }

    public void ClickOnYesQuitGame()
    {
        Application.Quit();
    }

    public void ClickOnDontQuitGame()
    {
        ToggleQuitMenuScreen(false);
        ToggleMainMenuScreen(true);
    }

    public void OnClickRateButton()
    {
        // Logs the event with an integer parameter, while OnClickRateScreen logs the same event
        // name with a string parameter.
        FirebaseAnalytics.LogEvent("Rating", "percent", 1);   //rating shown to user
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void ClickToGoToTwitterPage()
    {
        Application.OpenURL("https://twitter.com/VelteRelIN");
    }

    public void ClickToGoToFacebookPage()
    {
        FirebaseAnalytics.LogEvent("Facebook");
        Application.OpenURL("https://www.facebook.com/NorviVio/");
    }

    public void OnClickInstagramButton()
    {
        Application.OpenURL("https://www.instagram.com/velterel");
    }


    //main menu
    public void StartGame()
    {
        ToggleWorldSelectionScreen(false);
        SetGameplayScreen(true);

        SoundManager._instance.PlayStartUIClickClip();
        SoundManager._instance.StartPlayingMainMusic();

        // The gameplay loop in GameManager reads this flag; the screen is switched on first so the
        // UI is ready when play begins.
        GameManager.instance.gameRunning = true;

        UnityAnalyticsManager._instance.TrackAnEvent("Start", "From Main Menu");

        if (GameManager.instance.testModeOn)
        {
            testUI.SetActive(false);
        }
    }

    public void GoToMainGameplayScreenFromMainMenuScreen()
    {
        ToggleMainMenuScreen(false);
        ToggleWorldSelectionScreen(true);
    }

    public void OnClickBackInWorldSelection()
    {
        ToggleMainMenuScreen(true);
        ToggleWorldSelectionScreen(false);
    }

    /// <summary>
    /// Always opens the store on the remove-ads panel, replacing the panel choice made in Start.
    /// </summary>
    public void ClickToTurnOnIAPScreen()
    {
        ToggleMainMenuScreen(false);
        ToggleIAPScreen(true);

        //show remove ads panel..
        storeScreen.characterSelectionPanel.SetActive(false);
        storeScreen.removeAdsPanel.SetActive(true);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    /// <summary>
    /// Opens the same store screen as ClickToTurnOnIAPScreen but switches to the character panel,
    /// and it also closes the unlock info popup that may have led here.
    /// </summary>
    public void ClickToTurnOnCharacterSelectionScreen()
    {

        ToggleInfoPopupUnlockCharacters(false);
        ToggleMainMenuScreen(false);
        ToggleIAPScreen(true);

        //show character selection panel...
        storeScreen.characterSelectionPanel.SetActive(true);
        storeScreen.removeAdsPanel.SetActive(false);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    public void ClickToTurnOffIAPScreen()
    {
        ToggleMainMenuScreen(true);
        ToggleIAPScreen(false);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    public void ClickToTurnOnSettingsScreen()
    {
        ToggleMainMenuScreen(false);
        ToggleSettingsMenuScreen(true);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    public void ClickToTurnOffSettingsScreen()
    {
        ToggleMainMenuScreen(true);
        ToggleSettingsMenuScreen(false);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    /// <summary>
    /// Any value other than "Yes" counts as off, so an unset key (empty string) becomes "Yes" on
    /// the first press. The click sound plays after the setting has been written.
    /// </summary>
    public void ToggleSoundEffects()
    {
        if (PlayerPrefs.GetString("IsSoundOn") == "Yes")
        {
            PlayerPrefs.SetString("IsSoundOn", "No");
        }
        else
        {
            PlayerPrefs.SetString("IsSoundOn", "Yes");
        }

        SoundManager._instance.PlayNormalUIClickClip();
    }

    public void ToggleMusic()
    {
        if (PlayerPrefs.GetString("IsMusicOn") == "Yes")
        {
            PlayerPrefs.SetString("IsMusicOn", "No");
        }
        else
        {
            PlayerPrefs.SetString("IsMusicOn", "Yes");
        }

        SoundManager._instance.PlayNormalUIClickClip();
    }

    //Remove Ads IAP
    public void StartPurchasing(string iapID)
    {
        Debug.Log("Start pruchasing");
        if (Store.Purchase(iapID))
        {
            RemoveAdsManually();
        }
    }

    /// <summary>
    /// The Click variants add the UI click sound. PauseGame and UnPauseGame do the same state
    /// change without sound, for calls from code.
    /// </summary>
    public void ClickOnPauseButton()
    {
        Time.timeScale = 0f;
        TogglePauseScreen(true);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
        TogglePauseScreen(true);
    }

    public void UnPauseGame()
    {
        Time.timeScale = 1f;
        TogglePauseScreen(false);
    }

    public void ClickToUnPauseGame()
    {
        Time.timeScale = 1f;
        TogglePauseScreen(false);

        SoundManager._instance.PlayNormalUIClickClip();
    }

    //rate screen

    private static string keyRate = "Rate";
    /// <summary>
    /// Stored as an int, 1 for true and 0 for false. A missing key reads as 0, so the prompt starts
    /// out unshown.
    /// </summary>
    public bool _Rate
    {
        get { return PlayerPrefs.GetInt(keyRate, 0) == 1; }

        set { PlayerPrefs.SetInt(keyRate, value ? 1 : 0); }
    }

    /// <summary>
    /// The flag is set when the prompt is shown, not when the player rates, so the prompt appears
    /// at most once. With no network the flag stays false and a later call can try again. Time
    /// stays frozen until OnClickRateScreen or NoRate restores it.
    /// </summary>
    public void CallRateScreen()
    {
        if (!_Rate)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Time.timeScale = 0f;
                RateScreen.SetActive(true);

                _Rate = true;
            }
        }
    }

    public void OnClickRateScreen()
    {
        Time.timeScale = 1f;
        RateScreen.SetActive(false);

        FirebaseAnalytics.LogEvent("Rating", "screen", "1");   //rating shown to user

        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void NoRate()
    {
        Time.timeScale = 1f;
        RateScreen.SetActive(false);
    }

    //continue option...
    public void ContinueByWatchingAd()
    {
        if (PlayerPrefs.GetString("RemoveAds") != "Yes")
        {
            ToggleLoadingScreen(true);
            ToggleGameOverScreen(false);

            gameOverScreen.noOfChancesLeftToUseContinue--;

            HeyzapTest.instance.ShowRewardedVideo();

            GameManager.instance.isWatchingAd = true;
        }
    }

    public void ReloadGame()
    {
        Time.timeScale = 1f;

        GameManager.instance.RestartGameFromStart();
    }

    /// <summary>
    /// Gameplay UI hides at once, and the game over screen follows one second later. CancelInvoke
    /// stops repeated calls from queuing two shows. With 2 chances left the label reads "[ 2
    /// Remaining ]", and at 0 the button stops responding and drops to half opacity. The button
    /// needs Button and CanvasGroup components and a child named RemainingChancesText.
    /// </summary>
    public void StartGameOver()
    {
        _instance.SetGameplayScreen(false);

        CancelInvoke("ShowGameOverScreen");
        Invoke("ShowGameOverScreen", 1f);

        gameOverScreen.continueButton.transform.GetChild(0).gameObject.SetActive(true);
        gameOverScreen.continueButton.transform.Find("RemainingChancesText").GetComponent<Text>().text = "[ " + gameOverScreen.noOfChancesLeftToUseContinue + " Remaining ]";

        if (gameOverScreen.noOfChancesLeftToUseContinue == 0)
        {
            gameOverScreen.continueButton.GetComponent<Button>().interactable = false;
            gameOverScreen.continueButton.GetComponent<CanvasGroup>().alpha = 0.5f;
        }
        else
        {
            gameOverScreen.continueButton.GetComponent<Button>().interactable = true;
            gameOverScreen.continueButton.GetComponent<CanvasGroup>().alpha = 1f;
        }
    }

    /// <summary>
    /// Copies the current values from GameStatsScript into the main menu labels. It has to be
    /// called again after the stats change.
    /// </summary>
    public void UpdateStatsTextsOnUI()
    {
        mainMenuScreen.levelOfPlayerText.text = "LV   " + GameStatsScript._instance.levelOfPlayer;
        mainMenuScreen.totalExperienceGainedText.text = GameStatsScript._instance.totalExperienceGained + "   EXP";
        mainMenuScreen.bestStageUnlockedText.text = "BEST STAGE   " + GameStatsScript._instance.bestStageUnlocked;
    }
}
