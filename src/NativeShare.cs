using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NativeShare : MonoBehaviour {

    public static NativeShare _instance;
    string imagePath;
    public Camera _camera;
    Texture2D _screenShot;
    int resWidth;
    int resHeight;

    public GameObject characterForSharing;
    void Awake ()
    {
        _instance = this;
    }
    void Start () 
	{
        resWidth = Screen.width;
        resHeight = Screen.height;
        _camera = Camera.main;	
	}

    /// <summary>
    /// Places the character at the level start and shows it before the end-of-frame wait.
    /// </summary>
    public void StartTakingScreenshot()
    {
        characterForSharing.transform.position = GameManager.instance.GetCharacterStartPos();
        characterForSharing.SetActive(true);
       
        StartCoroutine(TakeScreenShot());
    }
    IEnumerator TakeScreenShot()
    {
        // Waits for the end of the frame so everything has been drawn before any capture.
        yield return new WaitForEndOfFrame();
    }


	/// <summary>
	/// Level numbers are shown from 1, so currentLevel 0 reads as "Level 1".
	/// </summary>
	void ShareImage()
	{
        StartCoroutine(Share("I Reached Level " + (GameManager.instance.currentLevel + 1) + " in Trap Dungeons 2. Can you beat me? Download it from here : https://play.google.com/store/apps/details?id=com.example.trapdungeons", imagePath, "", ""));
	}

    /// <summary>
    /// Only waits 0.05 seconds; the text, image path, url and subject are not used here.
    /// </summary>
    IEnumerator Share(string shareText, string imagePath, string url, string subject = "")
    {
        yield return new WaitForSeconds(.05f);
    }
}
