/*
 * Keeps one instance alive across scene loads and wraps the AdsAll rewarded video and interstitial
 * calls. A rewarded video that reports success resumes time, closes the loading and game over
 * screens, records the continue in UIManager and restarts the level through
 * GameManager.ResetLevel. A failed one shows a message and reopens the game over screen.
 */
using UnityEngine;


public class HeyzapTest : MonoBehaviour
{
	public static HeyzapTest instance;

	bool callBacksReceived = false;


	// Use this for initialization

	void Awake(){
		// The first copy keeps itself across scenes; any later copy destroys its own GameObject.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);

		}
		else
		{
			Destroy(gameObject);
		}
	}
	void Start () {
		
	}
	

	
	void InitHeyzap(){

		
		
	}

	/// <summary>
	/// A watched video gives the reward; one that is not available shows the message.
	/// </summary>
	public void ShowRewardedVideo(){

		callBacksReceived = AdsAll.Instance.ShowRewardedVideo();
		if (callBacksReceived)
		{
			DelayInReward();
		}
		else
		{
			CheckIfAnyCallBacksReceived();
		}
	}

	/// <summary>
	/// Shows the interstitial 0.8 s later through Invoke, by method name.
	/// </summary>
	public void ShowInterstitialLater(){
		Invoke ("ShowInterstitial", 0.8f);
	}

	public void ShowInterstitial(){

		AdsAll.Instance.ShowInterstitial();
	}

	public void FinallyShowInterstitial(){
		Time.timeScale = 0f;
	}
	public void CheckIfAnyCallBacksReceived()
	{

		if (!callBacksReceived)
		{
			ShowAdNotAvailable();
		}
		}

	public void ShowAdNotAvailable()
	{
		UIManager._instance.ShowAGenericMessage("Sorry, Video is not available currently. Please check your network connection or try again later.");

		UIManager._instance.ToggleLoadingScreen(false);
		UIManager._instance.ToggleGameOverScreen(true);
	}

	private void DelayInReward()
	{

		Time.timeScale = 1;
		UIManager._instance.ToggleLoadingScreen(false);
		UIManager._instance.ToggleGameOverScreen(false);
		UIManager._instance.timeUsedContinue = 1;
		GameManager.instance.ResetLevel();
	}

}
