/*
 * Keeps three player counters in PlayerPrefs and mirrors them in public fields for other scripts
 * and the UI. Start seeds defaults once, marked by a stored "Yes" flag, then loads the values.
 * Each Increment method raises a field, saves it and calls UpdateStats, which reads all three back
 * and refreshes the UI texts.
 */
using UnityEngine;

public class GameStatsScript : MonoBehaviour {

    public static GameStatsScript _instance;
    public int levelOfPlayer;
    public int totalExperienceGained;
    public int bestStageUnlocked;

	// Use this for initialization
	void Awake () {

        _instance = this;

        
	} 

    /// <summary>
    /// Clears every PlayerPrefs key, including the first-run flag and GameManager's saved levels;
    /// defaults are seeded again only on the next Start.
    /// </summary>
    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    private void Start()
    {
        // A missing key does not read back as "Yes", so a first run seeds level 1, zero
        // experience, stage 0, and sound and music on.
        if(PlayerPrefs.GetString("DidPlayedForFirstTimeAlready") != "Yes")
        {
            PlayerPrefs.SetString("DidPlayedForFirstTimeAlready", "Yes");
            PlayerPrefs.SetInt("LevelOfPlayer", 1);
            PlayerPrefs.SetInt("TotalExperienceGained", 0);
            PlayerPrefs.SetInt("BestStageUnlocked", 0);
            PlayerPrefs.SetString("IsSoundOn", "Yes");
            PlayerPrefs.SetString("IsMusicOn", "Yes");
        }
        UpdateStats();
    }

    public void UpdateStats()
    {
        levelOfPlayer = PlayerPrefs.GetInt("LevelOfPlayer");
        totalExperienceGained = PlayerPrefs.GetInt("TotalExperienceGained");
        bestStageUnlocked = PlayerPrefs.GetInt("BestStageUnlocked");
        UIManager._instance.UpdateStatsTextsOnUI();
    }

    public void IncrementLevelOfPlayer()
    {
        levelOfPlayer++;
        PlayerPrefs.SetInt("LevelOfPlayer", levelOfPlayer);
        UpdateStats();
    }
    public void IncrementTotalExperienceGained()
    {
        totalExperienceGained++;
        PlayerPrefs.SetInt("TotalExperienceGained", totalExperienceGained);
        UpdateStats();
    }

    public void IncrementBestStageUnlocked()
    {
        bestStageUnlocked++;
        PlayerPrefs.SetInt("BestStageUnlocked", bestStageUnlocked);
        UpdateStats();
    }
}
