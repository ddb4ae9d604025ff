/*
 * Drives the game from the console. Start loads build index 1 through Scenes.Build and steps one
 * frame. Each typed line then goes to Run, which sets Input, presses a scene's button method or
 * picks a frame count, steps the Host in frames of 1/50 s, and reports Status. The Host clears the
 * mouse and key flags after every step, so each command except wait runs one frame, or two when
 * the scene changes. Status reads the live scene through tag and type searches.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static UnityEngine.Object;

/// <summary>
/// The start: plays the game scene and runs frames from typed commands, one status line after each.
/// </summary>
public static class Program
{
    public const string Commands = "commands: mouse X | click | key K | key Escape | wait SECONDS | pause | resume | menu | help | quit";

    /// <summary>
    /// The fixed frame length of 0.02 s, which wait uses to turn seconds into whole frames.
    /// </summary>
    private const float Frame = 1 / 50f;

    public static void Main()
    {
        Console.WriteLine(Start());
        // Stops at the end of input, or once a script has called Application.Quit.
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    // Opens the game scene, the mouse in the middle of the screen, as the editor plays it.
    public static string Start()
    {
        // The invariant culture makes float.TryParse accept a dot and makes the F2 formats print
        // one, whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Builder = Scenes.Build;
        Host.Load(1);
        // Half of the 1200-pixel screen width, which the camera maps to world x 0.
        Input.mousePosition = new Vector3(Screen.width / 2f, 0);
        Host.Step(Frame);
        return Status();
    }

    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // With any other word count the argument is empty, so mouse, key and wait fail their
        // guards and fall through to the help text without a step.
        string argument = words.Length == 2 ? words[1] : "";
        int steps = 1;
        // Each of these is null in a scene that lacks it (the game builds no HelpPanel, the menu
        // no PauseOnAndOff), so those commands then only step a frame.
        PauseOnAndOff pause = FindAnyObjectByType<PauseOnAndOff>();
        HelpPanel help = FindAnyObjectByType<HelpPanel>();
        switch (words.FirstOrDefault())
        {
            case "mouse" when float.TryParse(argument, out float x):
                Input.mousePosition = new Vector3(x, 0);
                break;
            case "click":
                Input.mouseDown = true;
                break;
            case "key" when argument is "K" or "Escape":
                Input.keyDown = Enum.Parse<KeyCode>(argument);
                break;
            case "wait" when float.TryParse(argument, out float seconds) && seconds >= 0:
                // For example, wait 1.4 gives 70 frames, and wait 0 gives none, so only the status
                // is printed.
                steps = (int)Math.Round(seconds / Frame);
                break;
            // The buttons call the scripts' methods, as the scenes' UI events do.
            case "pause":
                pause?.PauseGame();
                break;
            case "resume":
                pause?.ResumeGame();
                break;
            case "menu":
                pause?.LoadFirstScene();
                break;
            case "help":
                help?.PanelChange();
                break;
            case "quit":
                help?.QuitGame();
                break;
            default:
                return Commands;
        }
        int scene = Host.Scene;
        for (int i = 0; i < steps; i++)
        {
            Host.Step(Frame);
        }
        // A newly loaded scene gets its first frame, with its Start calls, before it is shown.
        if (Host.Scene != scene)
        {
            Host.Step(Frame);
        }
        return Status();
    }

    public static string Status()
    {
        string status = $"scene {Host.Scene}";
        LevelManager levels = FindAnyObjectByType<LevelManager>();
        if (levels != null)
        {
            Transform paddle = GameObject.FindGameObjectWithTag("Paddle").transform;
            // The level is shown one-based, and bombs count as bricks left.
            status += $" | level {levels.CurrentLevelId + 1} | hearts {FindAnyObjectByType<HPController>().CurrentHp}"
                + $" | bricks left {GameObject.FindGameObjectsWithTag("Brick").Length + GameObject.FindGameObjectsWithTag("Bomb").Length}"
                + $" | balls {List("Ball", b => b.GetComponent<BallMovement>().isActive ? "flying" : "held")}"
                + $" | paddle x {paddle.position.x:F2} width {paddle.GetComponent<Collider2D>().bounds.size.x:F2}"
                + $" | bonuses {List("Bonus", b => b.name.Replace("(Clone)", ""))}";
        }
        HelpPanel help = FindAnyObjectByType<HelpPanel>();
        return status + $" | paused {(Time.timeScale == 0 ? "yes" : "no")}" + (help == null ? "" : $" | help {(help.helpPanel.activeSelf ? "shown" : "hidden")}");
    }

    private static string List(string tag, Func<GameObject, string> label)
    {
        // Gives each tagged object's label and its position to two decimals, or "none" when the
        // tag finds nothing.
        return string.Join(" ", GameObject.FindGameObjectsWithTag(tag)
            .Select(o => $"{label(o)} ({o.transform.position.x:F2}, {o.transform.position.y:F2})").DefaultIfEmpty("none"));
    }
}
