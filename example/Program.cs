// The host: loads the "Menu" scene, then reads one line at a time from standard input and plays it.
//   N [keys...] [mouse X Y]   hold the keys (Left, Right, Space, E, Q, Mouse0) for N frames, the mouse at screen pixel X, Y
//   click NAME                a menu button's click: calls that MenuButton method (Play, Credits, Back, Exit)
//   hover NAME / leave NAME   that button's Large / Small
// After each line it prints a status line with what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["Left"] = KeyCode.LeftArrow, ["Right"] = KeyCode.RightArrow, ["Space"] = KeyCode.Space,
        ["E"] = KeyCode.E, ["Q"] = KeyCode.Q, ["Mouse0"] = KeyCode.Mouse0,
    };

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            if (!Play(line)) { Debug.Log($"? not understood: {line}"); continue; }
            // Logs are flushed before the status line is written for the input line.
            Debug.Flush();
            Console.WriteLine(Status());
        }
        Debug.Flush();
    }

    /// <summary>Plays one input line; false when it is not understood.</summary>
    public static bool Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && (words[0] == "click" || words[0] == "hover" || words[0] == "leave"))
        {
            var buttons = Object.FindObjectsOfType<MenuButton>();
            // A click takes the first MenuButton that has a non-empty buttonList, whatever its
            // name; hover and leave find the button by its object name.
            var button = words[0] == "click" ? buttons.FirstOrDefault(b => b.buttonList.Count > 0) : buttons.FirstOrDefault(b => b.name == words[1]);
            // For a click the second word is the method name, so "click Play" invokes
            // MenuButton.Play on that button.
            var method = words[0] == "hover" ? "Large" : words[0] == "leave" ? "Small" : words[1];
            var call = typeof(MenuButton).GetMethod(method);
            // Rejects the line when no button matches, no public method has that name, or the
            // method needs parameters.
            if (button == null || call == null || call.GetParameters().Length > 0) return false;
            call.Invoke(button, null);
            Engine.Frame();
            return true;
        }
        // The first word must be a non-negative frame count; "0 Space" sets the held keys but runs
        // no frame.
        if (!int.TryParse(words[0], out int frames) || frames < 0) return false;
        var held = new List<KeyCode>();
        for (int i = 1; i < words.Length; i++)
        {
            // A mouse clause needs two following words that both parse as invariant-culture
            // floats; otherwise "mouse" falls through to the key lookup and the line is rejected.
            if (words[i] == "mouse" && i + 2 < words.Length
                && float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                Input.mousePosition = new Vector3(x, y, 0);
                // Skips the two coordinate words just consumed.
                i += 2;
            }
            else if (Keys.TryGetValue(words[i], out var key)) held.Add(key);
            else return false;
        }
        // The keys named are passed together for the whole run of frames, as an empty array when
        // none is named.
        Input.Hold(held.ToArray());
        // Stops early if a frame requests quit.
        for (int f = 0; f < frames && !Application.quitRequested; f++) Engine.Frame();
        return true;
    }

    /// <summary>
    /// Two decimals, invariant culture: a position of (1.5, -2) prints as "(1.50,-2.00)".
    /// </summary>
    static string At(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.00},{1:0.00})", p.x, p.y);

    public static string Status()
    {
        var s = $"[frame {Time.frameCount}]";
        var player = Object.FindAnyObjectByType<PlayerController>();
        // With no PlayerController present, only each Animator's name, current state and x scale
        // are listed.
        if (player == null) return s + " menu: " + string.Join(" ", Object.FindObjectsOfType<Animator>().Select(a => $"{a.name}={a.currentState}@{a.transform.localScale.x:0.00}"));
        s += $" player {At(player.transform.position)} canAct={player.canAct}";
        foreach (var e in Scenes.Enemies)
            s += !e.gameObject.activeSelf ? $" | {e.name} down" : $" | {e.name} {At(e.transform.position)}";
        var door = Object.FindAnyObjectByType<Door>();
        // The door reads as closed while its Collider2D is enabled.
        if (door != null) s += $" | door {(door.GetComponent<Collider2D>().enabled ? "closed" : "open")}";
        var checkpoint = Object.FindAnyObjectByType<RespawnManager>()?.lastCheckpoint;
        if (checkpoint != null) s += $" | checkpoint {checkpoint.name} {At(checkpoint.position)}";
        // Shows the current state of the Animator on the object tagged "E"; it prints empty when
        // no such object exists.
        s += $" | prompt {GameObject.FindGameObjectWithTag("E")?.GetComponent<Animator>().currentState}";
        s += $" | alpha pickup={Alpha<WeaponSpawner>()} vent={Alpha<Vent>()}";
        // Trees are counted by the renderer name "Tree(Clone)".
        s += $" | plants {Object.FindObjectsOfType<Plant>().Length} trees {Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Tree(Clone)")}";
        foreach (var layer in new[] { "FarHills", "NearTrees" })
            s += $" | {layer} x=" + string.Join("/", Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name.StartsWith(layer)).Select(r => r.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture)));
        return s;
    }

    /// <summary>
    /// Reads "_alphaValue" from the material of the first T found; 0 when there is none.
    /// </summary>
    static float Alpha<T>() where T : Component => Object.FindAnyObjectByType<T>()?.GetComponent<Renderer>().sharedMaterial.GetFloat("_alphaValue") ?? 0;
}
