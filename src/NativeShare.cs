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
        // Waits for the end of the frame so everything has been drawn before the capture.
        yield return new WaitForEndOfFrame();

        _screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        _screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        _screenShot.Apply();

        imagePath = System.IO.Path.Combine(Application.persistentDataPath, "screenshot.png");
        System.IO.File.WriteAllBytes(imagePath, _screenShot.EncodeToPNG());

        ShareImage();
    }


	/// <summary>
	/// Level numbers are shown from 1, so currentLevel 0 reads as "Level 1".
	/// </summary>
	void ShareImage()
	{
        StartCoroutine(Share("I Reached Level " + (GameManager.instance.currentLevel + 1) + " in Trap Dungeons 2. Can you beat me? Download it from here : https://play.google.com/store/apps/details?id=com.example.trapdungeons", imagePath, "", ""));
	}

    /// <summary>
    /// After 0.05 seconds hands the text and the image to the phone's share sheet; url and subject
    /// are not used.
    /// </summary>
    IEnumerator Share(string shareText, string imagePath, string url, string subject = "")
    {
        yield return new WaitForSeconds(.05f);
        ShareSheet.Open(shareText, imagePath);
    }
}
