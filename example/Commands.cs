/*
 * Turns one typed line into scene actions. Run splits the line into words and skips blank lines or
 * lines that start with #. Execute picks a command by its first word and argument count, performs
 * it, and advances the game through Frames; any message it returns is printed. A command whose
 * guard does not match falls to the default case and is reported as unknown. Show and Describe
 * print a game object and the public state of its components, while Number and Count parse
 * arguments, mapping bad text to NaN or 0 so callers can reject it.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The player's input as typed commands; each runs at least one frame, and a wrong command or name
/// prints one line and changes nothing.
/// </summary>
public static class Commands {
    public static void Run(string line) {
        // RemoveEmptyEntries lets repeated spaces separate words, so "wait  3" still yields
        // exactly two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) {
            return;
        }
        string error = Execute(words);
        if (error != null) {
            Console.WriteLine(error);
        }
    }

    private static string Execute(string[] words) {
        string name = words.Length > 1 ? words[1] : null;
        switch (words[0]) {
            // Needs exactly six numbers after the word: "look 0 1.7 -4 0 0 1" puts the eye at (0,
            // 1.7, -4) facing +z, with world up as the roll reference.
            case "look" when words.Length == 7: {
                float[] v = words.Skip(1).Select(Number).ToArray();
                if (v.Any(float.IsNaN)) {
                    return "look takes six numbers";
                }
                // The search includes inactive objects, and the first BuildController found is the
                // one whose transform is moved and turned.
                Transform eye = Object.FindObjectsOfType<BuildController>(true)[0].transform;
                eye.position = new Vector3(v[0], v[1], v[2]);
                eye.rotation = Quaternion.LookRotation(new Vector3(v[3], v[4], v[5]), Vector3.up);
                return Frames(1);
            }
            case "click" when name != null: {
                Button[] buttons = Object.FindObjectsOfType<Button>(false).Where(b => b.name == name).ToArray();
                // The optional third word is a 1-based index among active buttons of that name;
                // unparsable text counts as 0 and fails the range check.
                int which = words.Length > 2 ? Count(words[2]) : 1;
                if (which < 1 || which > buttons.Length) {
                    return "no active button named " + name + (words.Length > 2 ? " " + words[2] : "");
                }
                buttons[which - 1].onClick.Invoke();
                return Frames(1);
            }
            case "key" when name != null: {
                // TryParse also accepts numeric text such as "999", so IsDefined is needed to
                // reject values that name no KeyCode member.
                if (!Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key)) {
                    return "no key named " + name;
                }
                // With no count the key is held for one frame; a count below 1 makes Frames return
                // its error message.
                int frames = words.Length > 2 ? Count(words[2]) : 1;
                Input.Hold(key, frames);
                return Frames(frames);
            }
            case "touch" when name != null: {
                if (!new[] { "CarUp", "CarDown", "CarLeft", "CarRight", "CarExit" }.Contains(name)) {
                    return "no touch action named " + name;
                }
                int frames = words.Length > 2 ? Count(words[2]) : 1;
                TCKInput.Hold(name, frames);
                return Frames(frames);
            }
            // Only "1" and "-1" match this guard; any other step falls to the unknown-command
            // message.
            case "scroll" when name == "1" || name == "-1":
                Input.Scroll(Number(name));
                return Frames(1);
            case "slider" when words.Length == 3: {
                Slider slider = Object.FindObjectsOfType<Slider>(false).FirstOrDefault(s => s.name == name);
                // Number yields NaN for an unparsable value, so one check covers both a missing
                // slider and a bad value.
                if (slider == null || float.IsNaN(Number(words[2]))) {
                    return "no active slider named " + name + " or no value";
                }
                slider.value = Number(words[2]);
                return Frames(1);
            }
            case "wait" when name != null:
                return Frames(Count(name));
            case "show" when name != null:
                // Passing true includes inactive objects, so show reaches objects that click and
                // slider, which search active objects only, cannot.
                foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>(true).Where(g => g.name == name)) {
                    Show(gameObject);
                }
                return Frames(1);
            default:
                return "unknown command: " + string.Join(" ", words);
        }
    }

    /// <summary>
    /// Runs count frames one by one and returns null; zero or negative counts, including the 0 that
    /// Count gives for bad text, run nothing and return the message instead.
    /// </summary>
    private static string Frames(int count) {
        if (count < 1) {
            return "a count must be a whole number above 0";
        }
        for (int i = 0; i < count; i++) {
            PlayerLoop.RunFrame();
        }
        return null;
    }

    private static void Show(GameObject gameObject) {
        Console.WriteLine(gameObject.name + ": " + (gameObject.activeInHierarchy ? "active" : "inactive") + " at " + gameObject.transform.position);
        // Transform is skipped because its position is already printed on the header line.
        foreach (Component component in gameObject.GetComponents<Component>().Where(c => !(c is Transform))) {
            Type type = component.GetType();
            // Fields include inherited public ones, but properties are read only when declared on
            // the component's own class and free of index parameters, so inherited properties and
            // indexers are left out.
            var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + Describe(f.GetValue(component)))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType == type && p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + "=" + Describe(p.GetValue(component))));
            Console.WriteLine("  " + type.Name + ": " + string.Join(", ", values));
        }
    }

    private static string Describe(object value) {
        // A destroyed Unity object compares equal to null, so it prints "null" rather than its
        // name.
        if (value is Object obj) {
            return obj == null ? "null" : obj.name;
        }
        // Collections print only their size; a list of three bearings prints "3 items".
        if (value is ICollection list) {
            return list.Count + " items";
        }
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static float Number(string word) {
        // Invariant culture keeps "." as the decimal separator whatever the machine's locale.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : float.NaN;
    }

    private static int Count(string word) {
        return int.TryParse(word, out int value) ? value : 0;
    }
}
