/*
 * Runs the game without a screen, driven by text commands. Main sets where saved data goes
 * (SHOP_DATA, else "save") and where the inventory config comes from (SHOP_CONFIG_URL, else a port
 * that does not answer). It then registers the scenes, loads Loading and lets 0.5 seconds of
 * frames pass, which is 25 frames of 0.02 seconds. Run reads one line at a time and hands it to
 * the Player as a click, drag, wait, scene load or screen dump. Bad input prints the usage and the
 * loop goes on. PlayerPrefs are saved in the finally block, so they are written on quit, at the
 * end of input, or when an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part: sets the data folder and the config URL, registers the scenes, loads "Loading"
/// and runs the player on standard input, a command a line.
/// </summary>
public static class Program
{
    const string Usage = "commands: click PATH, drag PATH DISTANCE, wait SECONDS, load SCENE, show [PATH], quit";

    public static void Main(string[] args)
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("SHOP_DATA") ?? "save";
        Scenes.Register(Environment.GetEnvironmentVariable("SHOP_CONFIG_URL") ?? Scenes.NoCloud);
        Application.LoadLevel("Loading");
        Player.Wait(0.5f);
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Each command steps at least one frame; the prefs are written when the input ends, as Unity
    /// does on quit.
    /// </summary>
    static void Run(TextReader input, TextWriter output)
    {
        try
        {
            for (string line; (line = input.ReadLine()) != null;)
            {
                // Repeated spaces give no empty words, so "click  A" still works, and a blank line
                // gives no words at all.
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    switch (words[0])
                    {
                        case "click":
                            if (!Player.Click(words[1])) output.WriteLine("no active, interactable button at " + words[1]);
                            break;
                        case "drag":
                            // The invariant culture makes "1.5" parse as one and a half under
                            // every system locale.
                            if (!Player.Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture))) output.WriteLine("no scroll rect at " + words[1]);
                            break;
                        case "wait":
                            Player.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                            break;
                        case "load":
                            Application.LoadLevel(words[1]);
                            // Outside a frame the scene is built at once, but Start only runs
                            // inside a frame, so one frame is stepped.
                            Player.Frame();
                            break;
                        case "show":
                            // Show ends with a newline, so trimming it avoids an empty last row;
                            // with a prefix, "show ShopWindow" prints only the rows whose path
                            // starts with ShopWindow.
                            foreach (var row in Player.Show().TrimEnd('\n').Split('\n'))
                                if (words.Length < 2 || row.StartsWith(words[1])) output.WriteLine(row);
                            Player.Frame();
                            break;
                        // Returning still passes through the finally block, so the prefs are saved
                        // on quit too.
                        case "quit":
                            return;
                        default:
                            output.WriteLine(Usage);
                            break;
                    }
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is KeyNotFoundException)
                {
                    output.WriteLine(Usage);
                }
            }
        }
        finally
        {
            PlayerPrefs.Save();
        }
    }
}
