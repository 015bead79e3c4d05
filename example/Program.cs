/*
 * Drives the game from the console: Main starts the scene named by the first argument, or
 * MainMenu, and hands each input line to Run. Run looks objects up by name in Host.Objects and
 * turns the command into a printout, a run of frames, a click, a contact, a message or an input
 * action. It then runs one frame so the scripts react.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part for the game's scripts: builds the scenes' objects as the scenes hold them,
/// runs frames and turns the commands read from standard input into input, clicks and contacts.
/// </summary>
public static partial class Program
{
    const float FrameTime = 1f / 60f;

    /// <summary>
    /// Registration order gives each scene its index in Host.scenes: MainMenu 0, Level 1 1, Level 2
    /// 2. Only Level 1 passes true, which hides the held katana until it is picked up.
    /// </summary>
    static Program()
    {
        Host.RegisterScene("MainMenu", MainMenuScene);
        Host.RegisterScene("Level 1", () => LevelScene(true));
        Host.RegisterScene("Level 2", () => LevelScene(false));
    }

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Loads a scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        // A zero-length frame lets Host.Frame build the pending scene at its end without game time
        // passing; the next frame runs the new scripts' Start and first Update.
        SceneManager.LoadScene(scene);
        Host.Frame(0f);
        Host.Frame(FrameTime);
    }

    /// <summary>Carries out one command; all but show are followed by a frame.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // numbers[i] is words[i + 1] as a float, or null if that word is not one; for "Move 1
        // -0.5" it is [1, -0.5].
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : (float?)null).ToArray();
        // The first object in creation order with exactly that name; null when the word is absent
        // or nothing matches.
        GameObject Named(int i) => i < words.Length ? Host.Objects.FirstOrDefault(o => o.name == words[i]) : null;
        var first = Named(1);
        switch (words[0])
        {
            case "show" when words.Length == 1:
                ShowGame();
                return;
            case "show" when first != null:
                Show(first);
                return;
            // Seconds round to whole frames: "wait 0.5" runs 30, "wait 0.005" none. Wait returns
            // before the closing frame, so it adds no extra one.
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                for (int i = (int)MathF.Round(numbers[0].Value * 60f); i > 0; i--) Host.Frame(FrameTime);
                return;
            case "release" when words.Length == 2 && Host.Release(words[1]):
                break;
            case "click" when first?.GetComponent<Button>() != null && first.activeInHierarchy:
                first.GetComponent<Button>().onClick.Invoke();
                break;
            case "touch" or "untouch" when first?.GetComponent<Collider2D>() != null && Named(2)?.GetComponent<Collider2D>() != null:
                if (words[0] == "touch") Host.Touch(first, Named(2));
                else Host.Untouch(first, Named(2));
                break;
            // A fourth word must be a number: "send Enemy TakeDamage 30" passes 30f, which
            // MonoBehaviour.Call converts for TakeDamage(int).
            case "send" when first != null && (words.Length == 3 || words.Length == 4 && numbers[2] != null):
                first.SendMessage(words[2], words.Length > 3 ? numbers[2] : null);
                break;
            default:
                // An action takes either no numbers, which gives a zero vector, or exactly two:
                // "Move 1 0" performs with (1, 0).
                var value = numbers.Length == 2 && numbers.All(n => n != null) ? new Vector2(numbers[0].Value, numbers[1].Value) : default;
                // && binds tighter than ||, so Perform runs only when the word count fits; a
                // rejected command gets no frame.
                if (words.Length != 1 && numbers.Length != 2 || !Host.Perform(words[0], value))
                {
                    Console.WriteLine($"Not understood: '{line}' (wrong command, action or object name?)");
                    return;
                }
                break;
        }
        Host.Frame(FrameTime);
        if (Host.quitRequested) Console.WriteLine("Application.Quit: the game ends.");
    }

    static void ShowGame()
    {
        string Pref(string key) => !PlayerPrefs.HasKey(key) ? "unset" : key == "muted" ? PlayerPrefs.GetInt(key).ToString() : PlayerPrefs.GetFloat(key).ToString("0.##");
        var selected = EventSystem.current.currentSelectedGameObject;
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}, selected {(selected == null ? "nothing" : selected.name)}, " +
                          $"audio paused {AudioListener.pause}, volume {AudioListener.volume:0.##}, cursor visible {Cursor.visible} {Cursor.lockState}, " +
                          $"muted {Pref("muted")}, musicVolume {Pref("musicVolume")}");
    }

    static void Show(GameObject o)
    {
        var parent = o.transform.parent;
        var q = o.transform.localRotation;
        Console.WriteLine($"{o.name} ({o.tag}): {(o.activeInHierarchy ? "active" : "inactive")}, position {o.transform.position}, " +
                          $"z rotation {2.0 * Math.Atan2(q.z, q.w) * 180.0 / Math.PI:0.#}, parent {(parent == null ? "none" : parent.name)}");
        foreach (var c in o.GetComponents<Component>().Where(c => c is not Transform))
        {
            // Takes public fields and unindexed properties, minus those declared on Component and
            // Object and minus any that Format hides.
            var members = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0)
                .Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))
                .Select(m => (m.Name, value: Format(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c))))
                .Where(m => m.value != null);
            Console.WriteLine($"  {c.GetType().Name}: {string.Join(", ", members.Select(m => m.Name + " " + m.value))}");
        }
    }

    // What a value shows as; null for what has nothing to show.
    static string Format(object value)
    {
        switch (value)
        {
            case null: return "none";
            case UnityEngine.Object u: return u == null ? "none" : u.name;
            case string s: return '"' + s + '"';
            // This case must follow the string case, since a string is also IEnumerable and would
            // otherwise print as its characters.
            case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
            default:
                var text = Convert.ToString(value, CultureInfo.InvariantCulture);
                // A type with no ToString of its own prints its full type name; null hides such a
                // value from Show.
                return text == value.GetType().FullName ? null : text;
        }
    }
}
