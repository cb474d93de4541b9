using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the levels, loads Menu, feeds controller input typed on standard
/// input, runs frames at 60 a second and prints what the screen shows.
/// </summary>
public static class Program {

    public const float FrameTime = 1f / 60f;

    public static void Main() {
        Scenes.Register();
        Application.LevelLoaded += level => Console.WriteLine("-- loaded " + level);
        Load("Menu");
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
            if (!Play(line))
                continue;
            Console.WriteLine("== " + Application.loadedLevelName + " t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture));
            Console.Write(Screen());
        }
        if (Application.isQuitting)
            Console.WriteLine("-- quit");
    }

    /// <summary>Loads a level the way the game does, at the end of a frame.</summary>
    public static void Load(string level) {
        Application.LoadLevel(level);
        Application.RunFrame(FrameTime);
    }

    /// <summary>
    /// Plays one input line, "seconds [Button ...] [Axis=value ...]": holds the buttons and sets
    /// the axes for that many seconds of frames, then lets go. False for a blank or comment line.
    /// </summary>
    public static bool Play(string line) {
        string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return false;
        foreach (string word in words.Skip(1)) {
            string[] axis = word.Split('=');
            if (axis.Length == 2)
                Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
            else
                Input.SetButton(word, true);
        }
        Run(float.Parse(words[0], CultureInfo.InvariantCulture));
        Input.ReleaseAll();
        return true;
    }

    /// <summary>Runs frames for the given seconds, or until the game quits.</summary>
    public static void Run(float seconds) {
        int frames = Mathf.RoundToInt(seconds / FrameTime);
        for (int i = 0; i < frames && !Application.isQuitting; i++)
            Application.RunFrame(FrameTime);
    }

    /// <summary>A line for each active object that shows something.</summary>
    public static string Screen() {
        var screen = new StringBuilder();
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (root.parent == null)
                Describe(root, "", screen);
        return screen.ToString();
    }

    static void Describe(Transform t, string path, StringBuilder screen) {
        if (!t.gameObject.activeSelf)
            return;
        path += "/" + t.name;
        var text = t.GetComponent<Text>();
        var slider = t.GetComponent<Slider>();
        var image = t.GetComponent<Image>();
        var sprite = t.GetComponent<SpriteRenderer>();
        var player = t.GetComponent<Player>();
        var camera = t.GetComponent<Camera>();
        var model = t.GetComponent<Renderer>();
        string shown = text != null ? "\"" + text.text + "\""
            : slider != null ? "value " + F(slider.value)
            : image != null ? "alpha " + F(image.color.a)
            : sprite != null ? "alpha " + F(sprite.color.a)
            : player != null ? player.GetType().Name + " at (" + F(t.position.x) + ", " + F(t.position.z) + ") hp " + player.Hp
            : camera != null ? "at " + V(t.position) + " looking " + V(t.forward)
            : model != null ? "at " + V(t.position) + " facing " + F(t.rotation.eulerAngles.y)
            : null;
        if (shown != null && !t.localScale.Equals(Vector3.one))
            shown += " scale " + F(t.localScale.x);
        if (shown != null)
            screen.AppendLine(path + ": " + shown);
        foreach (Transform child in t)
            Describe(child, path, screen);
    }

    static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    static string V(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }
}
