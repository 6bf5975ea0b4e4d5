// The start: builds the prefabs and the main scene in code, then runs frames and reads one player action a line.
using System;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 1f / 60f;

    /// <summary>Loads the game as Unity loads its main scene.</summary>
    public static void Boot()
    {
        // Prefabs are built before the scene because the scene's code takes prefabs from Prefabs
        // (UiEffect, EquipRow, ItemTreasure, Guardian). The single step after EndScene gives the
        // new scene one frame before the first command is read.
        Engine.Clear();
        Engine.BeginScene();
        Prefabs.Build();
        Scene.Build();
        Engine.EndScene();
        Engine.Step(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // Whole frames are stepped while the elapsed time is below the target minus a small
        // tolerance, so float drift cannot add an extra frame. For example, "wait 0.5" runs
        // exactly 30 steps, and zero or a negative value runs none. Run then adds its own trailing
        // frame.
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Engine.Step(FrameTime);
    }

    /// <summary>Runs one command line; returns what it prints, or null to quit.</summary>
    public static string Run(string line)
    {
        // The line splits into at most two parts, so the argument keeps its inner spaces (for
        // example "key Space down"). An empty or blank line returns "" without stepping a frame.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        string result = "";
        switch (parts[0])
        {
            case "quit": return null;
            // The invariant culture makes "0.5" parse the same way on every locale.
            case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "show": result = Show(arg == "" ? "Canvas" : arg); break;
            case "tap": result = Tap(arg); break;
            case "press":
            case "release":
                // Press and release act only on an ETCButton that is active in the hierarchy. Only
                // press also demands a raycast target.
                var t = Kit.Find(arg);
                var etc = t == null ? null : t.GetComponent<ETCButton>();
                if (etc == null || !etc.gameObject.activeInHierarchy) { result = "no touch button at " + arg; break; }
                // A touch lands on the button only through a graphic of it that is a raycast target.
                if (parts[0] == "press" && !Touchable(t)) { result = "no raycast target at " + arg; break; }
                Guarded(parts[0] == "press" ? etc.Press : etc.Release);
                break;
            case "key":
                var k = arg.Split(' ');
                // The key command needs exactly two words. The key name is matched without regard
                // to case, and any second word other than "down" releases the key.
                if (k.Length != 2 || !Enum.TryParse(k[0], true, out KeyCode key)) { result = "usage: key KEY down|up"; break; }
                Input.SetKey(key, k[1] == "down");
                break;
            default: result = "commands: tap PATH, press PATH, release PATH, key KEY down|up, wait SECONDS, show [PATH], quit"; break;
        }
        // Every command except quit and a blank line ends with one frame, even when it only
        // produced an error message.
        Engine.Step(FrameTime);
        return result;
    }

    /// <summary>
    /// This is true if the object or any active descendant has an active, enabled Graphic that is a
    /// raycast target. An inactive child is skipped together with its whole subtree.
    /// </summary>
    static bool Touchable(Transform t)
    {
        var g = t.GetComponent<Graphic>();
        if (g != null && g.isActiveAndEnabled && g.raycastTarget) return true;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf && Touchable(t.GetChild(i))) return true;
        return false;
    }

    static string Tap(string path)
    {
        var t = Kit.Find(path);
        // A Button is clicked only when it is interactable and enabled. Any other object gets
        // OnMouseDown sent to its scripts, and "" is returned whether or not a script handles it.
        if (t == null || !t.gameObject.activeInHierarchy) return "nothing to tap at " + path;
        var button = t.GetComponent<Button>();
        if (button != null)
        {
            if (!button.interactable || !button.isActiveAndEnabled) return "not interactable: " + path;
            Guarded(button.onClick.Invoke);
        }
        else t.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        return "";
    }

    // As Unity's event system does, a handler's exception is logged and the game goes on.
    static void Guarded(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>The screen: each active object under the path with its texts, fills and sprites, and the player.</summary>
    public static string Show(string path)
    {
        var root = Kit.Find(path);
        if (root == null || !root.gameObject.activeInHierarchy) return "nothing shown at " + path;
        var sb = new StringBuilder();
        Describe(root, 0, sb);
        var player = PlayerController.Ins;
        if (player != null)
            sb.AppendLine($"player at ({player.transform.position.x:0.##}, {player.transform.position.y:0.##}) HP {player.HpValue:0.#}");
        return sb.ToString().TrimEnd();
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        // Each depth level indents two spaces. TMP and legacy UI texts are both listed, and empty
        // ones are skipped.
        var parts = new StringBuilder(new string(' ', depth * 2) + t.gameObject.name);
        foreach (var text in new[] { t.GetComponent<TMP_Text>()?.text, t.GetComponent<Text>()?.text }.Where(s => !string.IsNullOrEmpty(s)))
            parts.Append($" \"{text}\"");
        var image = t.GetComponent<Image>();
        if (image != null && !image.enabled) image = null; // a disabled Image is not drawn
        // Fill is shown only when below 1, for example 0.456 prints " fill 0.46".
        if (image != null && image.fillAmount < 1) parts.Append($" fill {image.fillAmount:0.##}");
        if (image != null && image.sprite != null) parts.Append($" [{image.sprite.name}]");
        if (t.GetComponent<Button>() != null) parts.Append(" (button)");
        if (t.GetComponent<ETCButton>() != null) parts.Append(" (touch)");
        sb.AppendLine(parts.ToString());
        // Inactive children are left out together with everything beneath them.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Describe(t.GetChild(i), depth + 1, sb);
    }
}

public static class Program
{
    public static void Main()
    {
        Host.Boot();
        Console.WriteLine("ready; commands: tap PATH, press PATH, release PATH, key KEY down|up, wait SECONDS, show [PATH], quit");
        string line;
        // The loop ends at the end of input or on quit. Empty results print nothing.
        while ((line = Console.ReadLine()) != null)
        {
            var output = Host.Run(line);
            if (output == null) break;
            if (output != "") Console.WriteLine(output);
        }
    }
}
