using System;
using System.Globalization;
using System.Linq;
using Together;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the host's part as the engine's player would. It loads MainScene, the build's first
// scene, and plays from commands on standard input: click, press, release, wait SECONDS, show.
// Options: --seed N seeds Random so that a run can be repeated; --prefs FILE keeps the prefs there.
public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed")
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            else if (args[i] == "--prefs")
                PlayerPrefs.path = args[i + 1];
        }
        Scenes.Register();
        SceneManager.LoadScene("MainScene");
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string name = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "click":
                case "press":
                    string refused = Host.Press(name);
                    if (refused != null)
                        Console.WriteLine(refused);
                    else if (words[0] == "click")
                        Host.Release();
                    break;
                case "release":
                    Host.Release();
                    break;
                case "wait":
                    if (float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                        Host.Run(seconds);
                    else
                        Console.WriteLine("wait takes seconds");
                    break;
                case "show":
                    Console.WriteLine("scene: " + SceneManager.current);
                    Console.Write(Host.Render());
                    Console.WriteLine("ads shown: " + string.Join(", ", TGSDK.shown));
                    Console.WriteLine("prefs: " + string.Join(" ", Scenes.preflist.Select(key => key + "=" + PlayerPrefs.GetInt(key))));
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }
}
