// The start: the host's part of the Unity player. It loads scene 0, then reads one command a line
// and runs frames, taps and the UI buttons (GameManager's public methods) until Quit or the end of input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

SceneManager.scenes[0] = Scene0.Build;
SceneManager.LoadScene(0);
// This first frame runs Start on every script in the scene, so the first status line shows the
// launched menu.
Engine.Frame();
Console.WriteLine(Scene0.Status());
string line;
// Quit sets Engine.stopped. The loop also ends at the end of input.
while (!Engine.stopped && (line = Console.ReadLine()) != null)
{
    var command = line.Trim();
    if (command == "tap")
    {
        Scene0.Tap();
    }
    else if (command.StartsWith("wait ") && float.TryParse(command.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
    {
        Scene0.Wait(seconds);
    }
    else if (command == "sound")
    {
        // The sound change shows only after the next frame.
        Scene0.Game.soundToggle.isOn = !Scene0.Game.soundToggle.isOn;
        Engine.Frame();
    }
    else if (command != "" && typeof(GameManager).GetMethod(command, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is MethodInfo button)
    {
        try
        {
            button.Invoke(Scene0.Game, null);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine($"{command}: {e.InnerException.Message}");
        }
        // Quit has already stopped the engine, so no frame and no status line follow it.
        if (Engine.stopped)
        {
            break;
        }
        Engine.Frame();
    }
    else
    {
        Console.WriteLine("usage: tap | wait SECONDS | sound | Play | Close | SettingsOpen | CarSelectorOpen | Continue | Retry | buy | Quit");
        continue;
    }
    Console.WriteLine(Scene0.Status());
}
// At the end of input, quitting here still saves the prefs.
if (!Engine.stopped)
{
    Application.Quit();
}
