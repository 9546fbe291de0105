/*
 * Runs the sample as a console program. Main resets the engine, loads scene 0 and prints one
 * status line. For each input line it then runs a command and prints the status line again,
 * stopping at end of input or once Application.Quit has been called. Commands move time only
 * through Engine.Frame, in fixed 1/60 s steps, so game time depends only on the commands typed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads SampleScene, plays it from typed commands and prints what the screen shows.
/// </summary>
public static class Viewer
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Screen());
            if (Engine.QuitCalled)
            {
                Console.WriteLine("quit");
                return;
            }
        }
    }

    /// <summary>
    /// Loads SampleScene afresh and runs its first frame.
    /// </summary>
    public static void Start()
    {
        // Reset comes first because it clears the assets and scenes that Register then adds, and
        // Load(0) needs scene 0 registered. The extra frame lets Start run before the first status
        // line.
        Engine.Reset();
        SampleScene.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>
    /// click NAME, tap or wait SECONDS.
    /// </summary>
    public static void Run(string command)
    {
        // At most two parts, so a name keeps any inner spaces. An empty line falls to the help
        // text.
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                // The press over UI lasts for this first frame only, since Frame clears the
                // pointer. The listeners run after that, and a second frame lets their Destroys,
                // scene loads and Update reactions take effect.
                Engine.SetPointer(true, true);
                Engine.Frame();
                // Find sees only active objects, so a button on a hidden canvas reports no button.
                Button button = GameObject.Find(argument)?.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine("no button " + argument);
                    return;
                }
                Engine.Click(button);
                Engine.Frame();
                break;
            case "tap":
                Engine.SetPointer(true, false);
                Engine.Frame();
                break;
            // A missing or unparsable number fails the guard and falls to the help text.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // The frame count is rounded: wait 0.5 runs 30 frames, while wait 0.005 and any
                // negative time run none.
                for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; --n)
                {
                    Engine.Frame();
                }
                break;
            default:
                Console.WriteLine("commands: click NAME, tap, wait SECONDS");
                break;
        }
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    public static string Screen()
    {
        // Only shown canvases are listed, since Find skips inactive objects.
        string canvases = string.Join(",", new[] { "CharacterSelectCanvas", "PlaySceneBgCanvas", "PlayScenesButtonsCanvas" }.Where(name => GameObject.Find(name) != null));
        bool muted = GameObject.Find("Sounds").GetComponents<AudioSource>().All(sound => sound.mute);
        // Transform.Find sees the Character child even when it is inactive. The name printed is
        // that of its first child.
        Transform character = GameObject.Find("Control").transform.Find("Character");
        Animator animator = character?.gameObject.GetComponentInChildren<Animator>();
        // A clip counts as lit only when its colour is exactly white.
        string lit = string.Join(",", SampleScene.clipImages.Where(image => image.color.Equals(Color.white)).Select(image => image.name));
        return "canvases=" + (canvases == "" ? "none" : canvases)
            + " sounds=" + (muted ? "muted" : "on")
            + " character=" + (character == null ? "none" : character.GetChild(0).name)
            + " controller=" + (animator == null ? "-" : animator.runtimeAnimatorController.name)
            + " state=" + (animator == null ? "-" : animator.stateName)
            + " speed=" + (animator == null ? "-" : animator.speed.ToString("0.000", CultureInfo.InvariantCulture))
            + " lit=" + (lit == "" ? "none" : lit)
            + " gauge=" + (SampleScene.fill.color.Equals(Color.white) ? "shown" : "hidden")
            + " fill=" + SampleScene.fill.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)
            + " dim=" + (GameObject.Find("Dimd") == null ? "off" : SampleScene.dimd.color.a.ToString("0.00", CultureInfo.InvariantCulture));
    }
}
