// The host's part: the start of the game. It loads the menu scene on the engine stand-in, then
// plays the commands read from standard input, one a line, until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    private const float FRAME = 1f / 30f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
            case "tap":
                Tap(Number(words, 1), Number(words, 2));
                break;
            case "down":
                Touch(TouchPhase.Began, Number(words, 1), Number(words, 2));
                break;
            case "move":
                Touch(TouchPhase.Moved, Number(words, 1), Number(words, 2));
                break;
            case "up":
                Touch(TouchPhase.Ended, Number(words, 1), Number(words, 2));
                break;
            case "wait":
                Wait(Number(words, 1));
                break;
            case "show":
                Show();
                break;
            case "offline":
                EngineHost.SetInternetReachability(NetworkReachability.NotReachable);
                break;
            case "online":
                EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
                break;
            default:
                Console.WriteLine("commands: tap X Y, down X Y, move X Y, up X Y, wait S, show, offline, online");
                break;
            }
        }
    }

    /// <summary>Adds the scenes and loads 1_MenuScene: one frame loads it, the next starts it.</summary>
    public static void Start()
    {
        Scenes.Register();
        Application.LoadLevel("1_MenuScene");
        EngineHost.RunFrame(FRAME);
        EngineHost.RunFrame(FRAME);
    }

    public static void Tap(float x, float y)
    {
        Touch(TouchPhase.Began, x, y);
        Touch(TouchPhase.Ended, x, y);
    }

    /// <summary>One frame with a finger at the screen point.</summary>
    public static void Touch(TouchPhase phase, float x, float y)
    {
        EngineHost.QueueTouch(phase, new Vector2(x, y));
        EngineHost.RunFrame(FRAME);
    }

    /// <summary>The given seconds of frames at 30 a second.</summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 30f); i++)
        {
            EngineHost.RunFrame(FRAME);
        }
    }

    /// <summary>Each active object that has a renderer or a GUI text: name, x, y and text, top row first.</summary>
    public static void Show()
    {
        List<GameObject> drawn = new List<GameObject>();
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            if (go.activeInHierarchy && ((go.renderer != null && go.renderer.enabled) || go.guiText != null)) drawn.Add(go);
        }
        drawn.Sort(delegate(GameObject a, GameObject b)
        {
            int by_row = Math.Round(b.transform.position.y).CompareTo(Math.Round(a.transform.position.y));
            return by_row != 0 ? by_row : a.transform.position.x.CompareTo(b.transform.position.x);
        });
        foreach (GameObject go in drawn)
        {
            TextMesh text_mesh = go.GetComponent<TextMesh>();
            string text = text_mesh != null ? text_mesh.text : go.guiText != null ? go.guiText.text : null;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0}{3}", go.name,
                go.transform.position.x, go.transform.position.y,
                string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\""));
        }
    }

    private static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }
}
