// The start: a console host that does the engine's part for the game's scripts. It registers the two
// scenes' builders, loads MainMenu and runs typed commands (tap, click NAME, wait SECONDS, show,
// internet on|off, background, foreground, quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Environment variable naming the save folder.</summary>
    public const string SaveFolderVariable = "GAME_SAVE_DIR";
    public const float FrameTime = 1f / 60f;

    /// <summary>Resets the engine, points saves at the folder and loads MainMenu.</summary>
    public static void Start(string saveFolder)
    {
        Engine.Reset();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Engine.RegisterScene(GameManager.SceneMainMenu, MainMenuScene.Build);
        Engine.RegisterScene(GameManager.SceneMainGame, MainGameScene.Build);
        Engine.LoadSceneNow(GameManager.SceneMainMenu);
    }

    public static string DefaultSaveFolder()
    {
        string folder = Environment.GetEnvironmentVariable(SaveFolderVariable);
        return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "circus-game-save") : folder;
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds, FrameTime);
    }

    /// <summary>The full-screen touch: the last active tap area (the topmost) takes it.</summary>
    public static bool Tap()
    {
        if (EventSystem.current == null) return false;
        Button area = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == "TapArea" && b.IsInteractable());
        if (area == null) return false;
        area.OnPointerClick(new PointerEventData(EventSystem.current));
        Engine.Frame(FrameTime);
        return true;
    }

    /// <summary>
    /// Clicks the active Button or Toggle whose GameObject has the name, if a tap at its place
    /// reaches it; an exception in its handler is logged and the game goes on, as in Unity.
    /// </summary>
    public static bool Click(string name)
    {
        if (EventSystem.current == null) return false;
        Selectable target = Find(name);
        if (target == null || !target.IsInteractable() || CoveredBy(target) != null) return false;
        try
        {
            if (target is Button button) button.OnPointerClick(new PointerEventData(EventSystem.current));
            else if (target is Toggle toggle) toggle.OnPointerClick(new PointerEventData(EventSystem.current));
            else return false;
        }
        catch (Exception e) { Debug.LogException(e); }
        Engine.Frame(FrameTime);
        return true;
    }

    private static Selectable Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Selectable>()
            .Where(s => s.name == name && s.isActiveAndEnabled).OrderByDescending(s => s.IsInteractable()).FirstOrDefault();
    }

    /// <summary>What a tap at the button's place reaches instead of it, or null when it reaches the button.</summary>
    public static string CoveredBy(Selectable target)
    {
        Graphic hit;
        if (UiRaycast.Reached(target, out hit) == target) return null;
        return hit != null ? hit.name : "nothing";
    }

    /// <summary>The app leaves the screen (focus lost, paused) or comes back, told to every object as the engine does.</summary>
    public static void SendToBackground(bool background)
    {
        // Leaving: OnApplicationFocus(false), then OnApplicationPause(true); coming back: Pause(false), then Focus(true).
        string first = background ? "OnApplicationFocus" : "OnApplicationPause";
        string second = background ? "OnApplicationPause" : "OnApplicationFocus";
        GameObject[] objects = UnityEngine.Object.FindObjectsOfType<GameObject>();
        foreach (GameObject go in objects) go.SendMessage(first, false, SendMessageOptions.DontRequireReceiver);
        foreach (GameObject go in objects) go.SendMessage(second, true, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>What the renderer would show: the scene, every active Text and the player's numbers.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (!string.IsNullOrEmpty(text.text)) sb.AppendLine("  [" + text.name + "] " + text.text.Replace("\n", " "));
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            if (b.name != "TapArea") sb.AppendLine("  button: " + b.name + (!b.IsInteractable() ? " (disabled)" : CoveredBy(b) != null ? " (covered)" : ""));
        int score = MainGameManager.Instance != null ? MainGameManager.Score : 0;
        sb.AppendLine(string.Format("score: {0}  best: {1}  coins: {2}  spins: {3}",
            score, GameManager.HighScore, GameManager.TotalCoin, GameManager.NumberOfSpin));
        return sb.ToString();
    }

    /// <summary>Runs one command line; returns what it prints, or null on quit.</summary>
    public static string Command(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return "";
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "tap":
                return Tap() ? "" : "nothing to tap\n";
            case "click":
                if (Click(arg)) return "";
                Selectable target = Find(arg);
                return target != null && target.IsInteractable() ? "click refused: a tap on '" + arg + "' reaches " + CoveredBy(target) + "\n" : "no active button '" + arg + "'\n";
            case "wait":
                float seconds;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    return "wait needs seconds\n";
                Wait(seconds);
                return "";
            case "show":
                return Show();
            case "internet":
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return "";
            case "background":
            case "foreground":
                SendToBackground(parts[0] == "background");
                return "";
            case "quit":
                SendToBackground(true);
                return null;
            default:
                return "unknown command: " + parts[0] + " (tap, click NAME, wait SECONDS, show, internet on|off, background, foreground, quit)\n";
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Host.DefaultSaveFolder();
        Host.Start(folder);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Host.Command(line);
            if (output == null) break;
            Console.Write(output);
        }
    }
}
