using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs the frame loop on typed commands and prints the active panels' texts and
/// buttons after each one.
/// </summary>
public static class Host
{
    /// <summary>A scene's own status line, printed first.</summary>
    public static Func<string> status;

    /// <summary>Runs one command; false when it is not understood.</summary>
    public static bool Execute(string line)
    {
        // Split with a count of 2 keeps everything after the first space as one argument, so "type
        // hello world" sets the field to "hello world"; a line with no space gives an empty
        // argument.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0].ToLowerInvariant())
        {
            case "wait":
                // A non-numeric argument such as "wait abc" makes float.Parse throw out of Execute
                // rather than return false; the invariant culture makes "0.5" parse the same under
                // any locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "tap":
                return Tap(arg);
            case "type":
                // Only the first active InputField, in Engine.All's order, receives the text.
                InputField field = Active<InputField>().FirstOrDefault();
                if (field == null)
                {
                    return false;
                }
                field.text = arg;
                Engine.Frame();
                return true;
            case "drag":
                Drag(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "swipe":
                ScrollRect scroll = Active<ScrollRect>().FirstOrDefault();
                if (scroll == null)
                {
                    return false;
                }
                // Any argument other than "left" swipes right, so "swipe up" drags by +400.
                scroll.Drag(arg == "left" ? -400f : 400f);
                Engine.Frame();
                return true;
        }
        return false;
    }

    private static bool Tap(string name)
    {
        foreach (Button button in Active<Button>())
        {
            Image image = button.GetComponent<Image>();
            // A button matches by its own name or by "Parent/Child", for example "Menu/Play",
            // which tells apart same-named buttons under different parents.
            string path = button.transform.parent == null ? button.name : button.transform.parent.name + "/" + button.name;
            // Buttons that are not interactable, or whose Image ignores raycasts, are passed over;
            // Screen marks the same buttons "(off)".
            if ((string.Equals(button.name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(path, name, StringComparison.OrdinalIgnoreCase)) && button.interactable && (image == null || image.raycastTarget))
            {
                button.onClick.Invoke();
                Engine.Frame();
                return true;
            }
        }
        // GUI labels are tried only when no UI Button matched, so a UI button wins over a GUI
        // label with the same name.
        if (GUI.buttons.Any(label => string.Equals(label, name, StringComparison.OrdinalIgnoreCase)))
        {
            GUI.Click(name);
            Engine.Frame();
            return true;
        }
        return false;
    }

    /// <summary>Presses at the screen's centre, moves to screen x over 20 frames and lets go.</summary>
    private static void Drag(float x)
    {
        // The press starts at half the screen width and a quarter of its height, for example (400,
        // 150) on an 800x600 screen.
        Vector3 from = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 4f, 0);
        Input.Press(from);
        Engine.Frame();
        for (int i = 1; i <= 20; i++)
        {
            // x moves linearly while y stays fixed: from x 400 towards 0, frame i sits at 400 -
            // 20i and reaches 0 at i = 20.
            Input.mousePosition = new Vector3(from.x + (x - from.x) * i / 20f, from.y, 0);
            Engine.Frame();
        }
        Input.Release();
        Engine.Frame();
    }

    public static IEnumerable<T> Active<T>()
    {
        // One object with two components of type T yields both of them.
        return Engine.All().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>());
    }

    /// <summary>The texts and buttons of every active object, a line for each parent.</summary>
    public static string Screen()
    {
        List<string> lines = new List<string>();
        if (status != null)
        {
            lines.Add(status());
        }
        // The "Scene" group holds every root object, active or not; inactive ones are dropped in
        // the loop below. The loop that follows adds one group for each active object that has
        // children.
        List<(string, List<GameObject>)> parents = new List<(string, List<GameObject>)> { ("Scene", Engine.All().Where(g => g.transform.parent == null).ToList()) };
        foreach (GameObject go in Engine.All().Where(g => g.activeInHierarchy && g.transform.childCount > 0))
        {
            parents.Add((go.name, Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList()));
        }
        foreach ((string parentName, List<GameObject> children) in parents)
        {
            List<string> items = new List<string>();
            foreach (GameObject child in children)
            {
                if (!child.activeInHierarchy)
                {
                    continue;
                }
                // The first non-null text among Text, TMP_Text, TextMesh and InputField wins.
                string text = child.GetComponent<Text>()?.text ?? child.GetComponent<TMP_Text>()?.text ?? child.GetComponent<TextMesh>()?.text ?? child.GetComponent<InputField>()?.text;
                Button button = child.GetComponent<Button>();
                if (button != null)
                {
                    Image image = child.GetComponent<Image>();
                    items.Add("[" + child.name + (button.interactable && (image == null || image.raycastTarget) ? "]" : " (off)]"));
                }
                else if (!string.IsNullOrEmpty(text) || child.GetComponent<Image>()?.color.Equals(Color.white) == false)
                {
                    Color color = child.GetComponent<Graphic>()?.color ?? Color.white;
                    // Channels are truncated to integers from 0 to 255, so (1, 0.5, 0) prints
                    // "(255,127,0)". Alpha is not printed, and a white Graphic adds no suffix.
                    items.Add(child.name + ": " + text + (color == Color.white ? "" : " (" + (int)(color.r * 255) + "," + (int)(color.g * 255) + "," + (int)(color.b * 255) + ")"));
                }
            }
            if (items.Count > 0)
            {
                // A group with nothing to show prints no line.
                lines.Add(parentName + " | " + string.Join("  ", items));
            }
        }
        if (GUI.buttons.Count > 0)
        {
            lines.Add("GUI | " + string.Join("  ", GUI.buttons.Select(b => "[" + b + "]")));
        }
        return string.Join(Environment.NewLine, lines);
    }
}
