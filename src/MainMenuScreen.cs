/*
 * Serializable holder for the main menu screen, its shown flag, three stat text fields and the
 * store button.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class MainMenuScreen
{
    public GameObject screen;
    public bool isScreenOn;

    public Text levelOfPlayerText;
    public Text totalExperienceGainedText;
    public Text bestStageUnlockedText;
    public GameObject storeBtn;
}
