/*
 * Drives the game without a window from a script of commands read from standard input. Main points
 * scene loading at Scenes.Build, loads the scene named by the first argument (MainMenu if none)
 * and runs one frame. It then reads lines until input ends or the game asks to quit. Each line is
 * split into words and passed to Run, and an exception from any command is printed so the script
 * keeps going. Run sets input state, drives UI components, advances time in whole frames, or
 * prints the active object tree through Show and Describe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the game's scripts. It builds the scene that is loaded,
/// runs frames of a fixed real length, takes commands on standard input (see README) and prints each
/// log line, each scene load, and on "show" what the screen would show.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame advances time by this same step, and wait turns its seconds into a whole number
    /// of these steps.
    /// </summary>
    const float FrameSeconds = 1f / 60f;

    public static void Main(string[] args)
    {
        // When GAME_DATA is unset, the data path keeps its existing value.
        Application.dataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Application.dataPath;
        // Set before the first LoadScene, so that load is printed and built as well. Loads that
        // the game's scripts ask for later go through the same path.
        SceneManager.builder = name =>
        {
            Console.WriteLine("== Scene " + name);
            Scenes.Build(name);
        };
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        // The one frame lets the new scene's objects run before the first command reads or drives
        // them.
        Engine.Frame(FrameSeconds);
        string line;
        // Stops at end of input, or as soon as the game has asked to quit.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "set  A  1" gives the three words set, A and 1.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Blank lines are skipped, and so is any line whose first word starts with #.
                if (words.Length > 0 && !words[0].StartsWith("#"))
                {
                    // rest holds every word after the second, joined by single spaces, so "set
                    // Name hello world" passes "hello world". Only set reads it.
                    Run(words, string.Join(' ', words.Skip(2)));
                }
            }
            catch (Exception e)
            {
                // Missing words, unparsable numbers and unknown object names all end here. The
                // message is printed and the next line is read.
                Console.WriteLine("Can't do \"" + line + "\": " + e.Message);
            }
        }
    }

    static void Run(string[] words, string rest)
    {
        switch (words[0])
        {
            case "input":
                // The word "system" picks the system player; any other word must parse as a player
                // index.
                Player player = words[1] == "system" ? ReInput.players.GetSystemPlayer() : ReInput.players.GetPlayer(int.Parse(words[1]));
                // Per Player.Set, changing an action from 0 to any other value makes it read as
                // pressed down in the next frame. So "input 0 Fire 1" followed by "wait" registers
                // one press.
                player.Set(words[2], Number(words[3]));
                break;
            case "button":
                // Any second word other than "0" holds the button down; "0" releases it.
                Input.SetButton(words[1], words[2] != "0");
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                break;
            case "wait":
                // Rounds up: with frames of 1/60 s, "wait 0.02" gives ceil(1.2) = 2 frames, and
                // "wait 0" runs none. The loop also stops early if the game quits during the wait.
                for (int i = 0; i < Math.Ceiling(Number(words[1]) / FrameSeconds) && !Application.quitting; i++)
                {
                    Engine.Frame(FrameSeconds);
                }
                break;
            case "click":
                // Calls the button's listeners directly. It throws if the object carries no
                // Button.
                Find(words[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "select":
                EventSystem.current.SetSelectedGameObject(Find(words[1]));
                break;
            case "set":
                GameObject target = Find(words[1]);
                // The first of these components found on the object decides how rest is applied:
                // Slider, then Toggle, then Dropdown, and otherwise a Text.
                if (target.GetComponent<Slider>())
                {
                    target.GetComponent<Slider>().value = Number(rest);
                }
                else if (target.GetComponent<Toggle>())
                {
                    // Only "1", "on" or "true" switch the toggle on; any other text switches it
                    // off.
                    target.GetComponent<Toggle>().isOn = rest == "1" || rest == "on" || rest == "true";
                }
                else if (target.GetComponent<Dropdown>())
                {
                    // rest is the index of an option, not its label.
                    target.GetComponent<Dropdown>().value = int.Parse(rest);
                }
                else
                {
                    target.GetComponent<Text>().text = rest;
                    // Setting a Text fires no event, so the new string is also sent as an
                    // OnValueChanged message to the scripts on that object.
                    target.SendMessage("OnValueChanged", rest);
                }
                break;
            case "send":
                // The words after the method name are joined into one string argument; with none,
                // null is passed.
                Find(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(' ', words.Skip(3)) : null);
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                // Like at startup, one frame lets the new scene start before the next command.
                Engine.Frame(FrameSeconds);
                break;
            case "show":
                // Game time is printed with two decimals and a dot separator on every locale.
                Console.WriteLine("-- " + SceneManager.GetActiveScene().name + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
                // Printing starts from root objects only, and Show walks down into the children.
                Show(Engine.objects.Where(go => go.transform.parent == null), 0);
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale is.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>Every active object by name, with its position where it has moved from its parent and
    /// what shows on it; a run of objects of one name is shown once with its count.</summary>
    static void Show(IEnumerable<GameObject> objects, int depth)
    {
        // Inactive objects and everything under them are skipped. Siblings that share a name form
        // one group even when they are not adjacent, so three Point children print as "Point x3".
        // Only the first of them is described and walked into.
        foreach (IGrouping<string, GameObject> group in objects.Where(go => go.activeInHierarchy).GroupBy(go => go.name))
        {
            GameObject go = group.First();
            string line = new string(' ', depth * 2) + go.name + (group.Count() > 1 ? " x" + group.Count() : "");
            // The position is printed in world space, and only for objects moved away from their
            // parent's origin.
            if (go.transform.localPosition != Vector3.zero)
            {
                line += " at " + go.transform.position;
            }
            line += string.Concat(go.GetComponents<Component>().Select(Describe));
            // The check on EventSystem.current covers scenes that have no event system.
            Console.WriteLine(line + (EventSystem.current && EventSystem.current.currentSelectedGameObject == go ? " | selected" : ""));
            // Children are walked in index order, indented two more spaces per level.
            Show(Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject), depth + 1);
        }
    }

    static string Describe(Component component)
    {
        // Each component contributes one " | ..." fragment, or an empty string when nothing about
        // it is worth printing.
        string shown = component switch
        {
            Text text => " | text \"" + text.text + "\" " + text.color,
            Image image => " | image " + image.color + " " + image.sprite?.name,
            Slider slider => " | slider " + slider.value,
            Toggle toggle => " | toggle " + (toggle.isOn ? "on" : "off"),
            Dropdown dropdown => " | dropdown " + dropdown.captionText?.text,
            CanvasGroup group => " | alpha " + group.alpha,
            ScrollRect scroll => " | scrolled to " + scroll.normalizedPosition,
            AudioSource audio => (audio.isPlaying ? " | plays " + audio.clip.name : "") + (audio.lastOneShot && audio.Sounding(audio.lastOneShot, audio.oneShotAt) ? " | one-shot " + audio.lastOneShot.name : ""),
            ParticleSystem particles => particles.isPlaying ? " | particles playing" : "",
            Camera camera => camera.targetTexture?.drawnWith ? " | drawn through " + camera.targetTexture.drawnWith.name : "",
            SpriteRenderer sprite => " | sprite " + sprite.sprite?.name + (sprite.enabled ? "" : " off") + Values(sprite.ownMaterial ?? sprite.sharedMaterial),
            MeshRenderer mesh => Values(mesh.ownMaterial ?? mesh.sharedMaterial) + (mesh.propertyBlock == null ? "" : " | block " + string.Join(", ", mesh.propertyBlock.colors)),
            _ => "",
        };
        // A disabled Behaviour always adds "<Type> off", even when its case above printed nothing,
        // as in " | Button off".
        return shown + (component is Behaviour behaviour && !behaviour.enabled ? " | " + component.GetType().Name + " off" : "");
    }

    /// <summary>
    /// Prints the material's name and each stored value as key=value, or nothing when there is no
    /// material.
    /// </summary>
    static string Values(Material material) => material ? " | material " + material.name + " " + string.Join(", ", material.values.Select(v => v.Key + "=" + v.Value)) : "";
}
