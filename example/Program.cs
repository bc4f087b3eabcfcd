// The host: loads scene 0, then reads one command a line from standard input or from the file named
// as the first argument, and prints what it did. --test-mode and --edit-mode set the game manager's
// inspector flags of the same names, --pause-override its usePauseOverride.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Options are read first, then scene 0 is loaded, then Run is called once per input line. The
    /// flag fields are set before Scenes.Register and LoadScene because BuildGame copies them into
    /// the UI and the game manager as it builds. Set later, they would reach no built scene. Always
    /// returns 0, since failures are printed rather than passed up.
    /// </summary>
    public static int Main(string[] args)
    {
        Scenes.TestMode = args.Contains("--test-mode");
        Scenes.EditMode = args.Contains("--edit-mode");
        Scenes.PauseOverride = args.Contains("--pause-override");
        // Only the first argument not starting with "--" names the input, wherever it stands: for
        // "--edit-mode cmds.txt" the file is cmds.txt. With no such argument, commands come from
        // the console until it ends.
        string file = args.FirstOrDefault(a => !a.StartsWith("--"));
        TextReader input = file == null ? Console.In : new StreamReader(file);
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Lines are trimmed first, so an indented "# note" still counts as a comment; blank
            // and comment lines are neither echoed nor run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception e)
            {
                // method.Invoke in Click wraps whatever the called game method throws in a
                // TargetInvocationException; printing the inner message shows the game's own
                // error. Catching every exception moves the loop on to the next line, so one bad
                // command does not end a script.
                Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
        }
        return 0;
    }

    /// <summary>
    /// Words are split on spaces with empties dropped, so a run of spaces acts as one; too few
    /// words throws an IndexOutOfRangeException that Main prints. For "key space down" the name is
    /// parsed ignoring case into KeyCode.Space and pressed, and any third word other than "down"
    /// releases it.
    /// </summary>
    public static string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(w[1], true);
                if (w[2] == "down") Input.PressKey(key); else Input.ReleaseKey(key);
                return "key " + key + " " + w[2];
            case "wait":
                Engine.RunFrames(int.Parse(w[1]));
                return "ran " + w[1] + " frames";
            case "tap":
                Input.Tap(float.Parse(w[1]), float.Parse(w[2]));
                Engine.Frame();
                return "tapped " + w[1] + " " + w[2];
            case "click":
                // Every word after the target is joined back with one space into a single
                // argument, so "click T.M My Button" passes "My Button". A target on its own means
                // a method with no parameter.
                return Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                return "internet not reachable";
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                return "internet reachable";
            case "apppause":
                // What the engine does when the app goes to the background (true) and comes back.
                Engine.ApplicationPause(bool.Parse(w[1]));
                return "application pause " + w[1];
            case "show":
                return Show();
        }
        return "unknown command: " + w[0];
    }

    // A UI button: calls the public method on the scene's component of that type.
    static string Click(string target, string argument)
    {
        string[] parts = target.Split('.');
        // A target has the form Type.Method, and without a dot parts[1] throws. The type is looked
        // up by its runtime name, namespace included, and only in the assembly that holds
        // GameManager. Overloads are told apart only by a parameter count of zero or one, and the
        // first match wins.
        Type type = typeof(GameManager).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no type " + parts[0]);
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1))
            ?? throw new ArgumentException("no method " + target);
        // The "?? throw" binds inside the false branch, so a static method is called with no
        // instance and no scene lookup, while an instance method needs an active object of that
        // type.
        object component = method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + parts[0]);
        object[] values = null;
        if (argument != null)
        {
            Type p = method.GetParameters()[0].ParameterType;
            // A Button parameter is filled from the active object named by the argument; any other
            // type goes through Convert.ChangeType, so "3" becomes 3 for an int parameter.
            values = new[] { p == typeof(Button) ? GameObject.Find(argument).GetComponent<Button>() : Convert.ChangeType(argument, p) };
        }
        method.Invoke(component, values);
        return "clicked " + target + (argument == null ? "" : " " + argument);
    }

    static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine("scene: " + Engine.ActiveScene);
        // Unity's bool test on a UnityEngine.Object is false for null or destroyed objects, so
        // these details appear only while both managers exist, as in the Game scene. Other scenes
        // get only the generic lines below.
        if (UIManager._instance && GameManager.instance)
        {
            string[] screens = { "MainMenuScreen", "QuitMenuScreen", "StoreScreen", "RemoveAdsPanel", "CharacterSelectionPanel", "SettingsScreen",
                "MainGameplayScreen", "GamePauseScreen", "RateScreen", "LoadingScreen", "GameOverScreen", "WorldSelectionScreen", "WhatsNewPanel",
                "CommercialBreakPanel", "InfoPopupUnlockAll", "TestUI", "OxygenBar" };
            // GameObject.Find returns only active objects, so this lists the screens that are on.
            // A screen under an inactive parent counts as off, such as RemoveAdsPanel while
            // StoreScreen is hidden.
            s.AppendLine("screens on: " + string.Join(", ", screens.Where(n => GameObject.Find(n) != null)));
            MainMenuScreen menu = UIManager._instance.mainMenuScreen;
            s.AppendLine("stats: " + menu.levelOfPlayerText.text + " | " + menu.totalExperienceGainedText.text + " | " + menu.bestStageUnlockedText.text);
            GameManager game = GameManager.instance;
            s.AppendLine("level: " + game.levelNumberText.text + " (" + game.currentWorld + " world, index " + game.currentLevel + ")");
            s.AppendLine("lives: " + LivesManager.instance.currentLives + " of " + LivesManager.instance.maxLives
                + ", continues left " + UIManager._instance.gameOverScreen.noOfChancesLeftToUseContinue);
            PlayerManager p = game.player.GetComponent<PlayerManager>();
            // The parent is named only when the player has been moved away from realParent, which
            // is the Characters holder Scenes gives it.
            s.AppendLine("player: " + game.player.name + (game.player.gameObject.activeSelf ? "" : " (hidden)") + " at " + game.player.position
                + (game.player.parent == p.realParent ? "" : " on " + game.player.parent.name) + ", controls " + p.currentControls + (p.onIce ? " on ice" : "") + (p.grounded ? ", grounded" : ", in the air") + (p.dead ? ", dead" : ""));
            s.AppendLine("oxygen: " + game.player.GetComponent<PlayerOxygenBar>().oxygenLeft.ToString("0.00") + ", bar at " + game.oxygenBarImage.transform.position);
            s.AppendLine("message: " + UIManager._instance.genericMessageText.text);
            // These are the active children of game.allLevels, the world parent in use; Scenes
            // builds each world with only Level1 shown.
            s.AppendLine("levels shown: " + string.Join(", ", Enumerable.Range(0, game.allLevels.childCount).Select(game.allLevels.GetChild)
                .Where(l => l.gameObject.activeInHierarchy).Select(l => l.name)));
        }
        foreach (TextMesh t in Engine.AllObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<TextMesh>()).Where(t => t != null))
            s.AppendLine("text: " + t.text + " at " + t.transform.position);
        s.AppendLine("animations playing: " + string.Join(", ", Engine.AllObjects.Where(o => o.activeInHierarchy && o.GetComponent<Animation>() != null
            && o.GetComponent<Animation>().isPlaying).Select(o => o.name)));
        s.AppendLine("last URL: " + Application.openedURLs.LastOrDefault());
        s.AppendLine("ads: " + AdsAll.Instance.interstitialsShown + " interstitials, " + AdsAll.Instance.videosShown + " videos; notifications pending: "
            + Assets.SimpleAndroidNotifications.NotificationManager.pending.Count);
        s.AppendLine("time scale: " + Time.timeScale + ", volume: " + AudioListener.volume + (GUI.lastLabel == null ? "" : ", FPS label: " + GUI.lastLabel));
        s.Append("PlayerPrefs: " + string.Join(", ", PlayerPrefs.All.OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value)));
        return s.ToString();
    }
}
