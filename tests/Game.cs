/*
 * Runs the game host as a test driver. Begin points the PLAYERPREFS variable at a per-process temp
 * file, deletes that file unless asked to keep it, then starts the program. Run feeds command
 * lines to Program.Execute in order. Both go through Capture, which redirects Console.Out into a
 * StringWriter, restores it even when the action throws, and returns the printed text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the console host as a player would: a fresh save file, the Splash scene, typed commands.
/// </summary>
public static class Game
{
    static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json");

    public static void Begin(bool keepPrefs = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsPath);
        if (!keepPrefs)
        {
            File.Delete(PrefsPath);
        }
        Capture(Program.Start);
    }

    public static string Run(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (var line in lines)
            {
                Program.Execute(line);
            }
        });
    }

    public static T Find<T>(string objectName) where T : Component
    {
        // Returns the first same-named object that carries a T, skipping any that lack one, or
        // null when none matches.
        return Host.SceneObjects.Where(o => o.name == objectName).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static string Capture(Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }
}
