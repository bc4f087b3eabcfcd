/*
 * Gives global access to ad start-up: it dismisses the generic message and starts a rewarded video
 * through HeyzapTest. DelayInReward hides the loading and game-over screens, records one continue
 * used and resets the level.
 */
using UnityEngine;

public class MainAdManager : MonoBehaviour
{

    public static MainAdManager Instance;

    void Awake()
    {
        Instance = this;
    }


    public void StartShowingAd()
    {
        UIManager._instance.HideGenericMessage();
        HeyzapTest.instance.ShowRewardedVideo();

    }

    void DelayInReward()
    {
        UIManager._instance.ToggleLoadingScreen(false);
        UIManager._instance.ToggleGameOverScreen(false);
        UIManager._instance.timeUsedContinue = 1;
        GameManager.instance.ResetLevel();
    }


}
