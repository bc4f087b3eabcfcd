using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from clean saved data and a fresh scene, drives the game with the example's own
// commands, and fails if a script threw during the frames.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
        PlayerPrefs.Reload();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AdsAll.Instance.videosAvailable = true;
        Store.SetPaidForTest(false);
        Scenes.TestMode = Scenes.EditMode = Scenes.PauseOverride = false;
        foreach (KeyCode key in Enum.GetValues<KeyCode>()) Input.ReleaseKey(key);
        Engine.errors.Clear();
        Scenes.Register();
    }

    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Assert.Empty(Engine.errors);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected static void LoadGame()
    {
        SceneManager.LoadScene("Game");
        Engine.Frame();
    }

    // From the main menu into a world's first level, the player landed at its spawn point.
    protected static void StartWorld(string world = "classic")
    {
        LoadGame();
        Do("click GameManager.OnClick1LifeMode", "click GameManager.SetupGame " + world, "wait 30");
    }

    // Finishing the current level with progress saved at index goes straight there.
    protected static void JumpToLevel(int index, string key = "savelevel1")
    {
        PlayerPrefs.SetInt(key, index);
        Do("click GameManager.LoadNextLevel", "wait 30");
    }

    protected static GameManager Game => GameManager.instance;
    protected static UIManager UI => UIManager._instance;
    protected static PlayerManager Player => GameManager.instance.playerManager;
    protected static Vector3 PlayerPos => GameManager.instance.player.position;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static Transform Level(int index) => GameManager.instance.allLevels.GetChild(index);
}
