/*
 * Drives the running game from text commands, one per line. Run splits a line into a verb and
 * arguments and either calls an input method or sends the application focus, pause and quit
 * messages itself. Each input method moves the simulated pointer or keys through Input and then
 * advances the engine with Wait, which runs fixed 1/30 s frames and paces them against a stopwatch
 * when real time is on. Objects are looked up by their hierarchy path, and all output goes to the
 * given writer, including messages for paths that match nothing. After pause, Wait runs no frames
 * until resume.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The host's commands: wait, click, hold, drag, key, type, show, prefs, pause, resume, quit.
/// The tests drive the same commands, without sleeping.</summary>
public class Commands
{
    const float FrameTime = 1f / 30f;
    readonly TextWriter _out;
    readonly bool _realTime;
    readonly Stopwatch _clock = Stopwatch.StartNew();
    /// <summary>
    /// Scheduled time, in stopwatch seconds, of the last paced frame.
    /// </summary>
    double _last;
    bool _paused;

    public Commands(TextWriter output, bool realTime) { _out = output; _realTime = realTime; }

    /// <summary>Runs frames for the given seconds: in real time in the host, at once in the tests. While the game
    /// is paused (in the background) no frame runs.</summary>
    public void Wait(float seconds)
    {
        if (_paused)
        {
            if (_realTime) Thread.Sleep(TimeSpan.FromSeconds(seconds));
            return;
        }
        // The 1e-4 margin keeps rounding in the float sum from adding a frame: 1 second runs 30
        // frames, not 31, and 0 seconds runs none.
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
        {
            if (_realTime)
            {
                var due = _last + FrameTime;
                var now = _clock.Elapsed.TotalSeconds;
                if (due > now) Thread.Sleep(TimeSpan.FromSeconds(due - now));
                // If the loop has fallen more than a frame behind, the schedule restarts from now
                // instead of running the missed frames back to back. For example, with _last 1.0
                // and now 1.5, due is 1.033, nothing sleeps, and _last becomes 1.467, so the next
                // frame is due at 1.5.
                _last = Math.Max(due, _clock.Elapsed.TotalSeconds - FrameTime);
            }
            EngineLoop.Frame(FrameTime);
        }
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Run(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        // The text after the verb, with inner spaces kept, for commands whose argument is a path.
        var rest = line.Trim().Substring(parts[0].Length).Trim();
        try
        {
            switch (parts[0])
            {
                case "wait": Wait(F(parts[1])); break;
                case "click": Click(rest); break;
                // The last word is the seconds and the words between form the path, so "hold
                // Canvas/Play Button 2" holds "Canvas/Play Button" for 2 s.
                case "hold": Hold(string.Join(" ", parts.Skip(1).Take(parts.Length - 2)), F(parts[parts.Length - 1])); break;
                case "drag": Drag(parts.Skip(1).Select(F).ToArray()); break;
                case "key": Key(parts[1]); break;
                case "type": Type(parts[1], string.Join(" ", parts.Skip(2))); break;
                case "show": Show(rest); break;
                case "prefs": foreach (var p in PlayerPrefs.All) _out.WriteLine(p.Key + " = " + p.Value.Substring(2)); break;
                // Focus is lost before the pause and, on resume, given back after it. Prefs are
                // saved while pausing.
                case "pause": EngineLoop.SendToAll("OnApplicationFocus", false); EngineLoop.SendToAll("OnApplicationPause", true); PlayerPrefs.Save(); _paused = true; break;
                case "resume": _paused = false; EngineLoop.SendToAll("OnApplicationPause", false); EngineLoop.SendToAll("OnApplicationFocus", true); Wait(FrameTime); break;
                case "quit": EngineLoop.SendToAll("OnApplicationQuit"); PlayerPrefs.Save(); _out.WriteLine("bye"); return false;
                default: _out.WriteLine("unknown command: " + parts[0]); break;
            }
        }
        catch (HostError e) { _out.WriteLine(e.Message); }
        catch (Exception e) { UnityEngine.Debug.LogException(e); }
        return true;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    class HostError : Exception { public HostError(string m) : base(m) { } }

    /// <summary>The active object whose name is PATH, or whose path ends with PATH (a/b/c).</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        var found = UnityEngine.Object.FindObjectsOfType<GameObject>()
            .Where(g => PathOf(g).EndsWith("/" + path) || PathOf(g) == path).ToList();
        if (found.Count == 0) throw new HostError("no active object: " + path);
        // When several objects match, the one with the highest instance ID is returned.
        return found.OrderByDescending(g => g.GetInstanceID()).First();
    }

    static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

    static Vector3 ScreenPoint(GameObject g)
    {
        var cam = Camera.main;
        // With no main camera, the world position is used as the screen position.
        return cam != null ? cam.WorldToScreenPoint(g.transform.position) : g.transform.position;
    }

    static void Send<T>(GameObject g, Action<T> call) where T : class
    {
        foreach (var h in g.GetComponents<T>()) call(h);
    }

    /// <summary>Pointer down and up on the object: its pointer handlers, its Button and its OnMouse* messages;
    /// or the GUI button drawn with that label.</summary>
    public void Click(string path)
    {
        // A label not drawn by the immediate-mode GUI is taken as an object path; a zero-second
        // hold still lasts one frame.
        if (!GUILayout.Drawn.Contains(path)) { Hold(path, 0); return; }
        GUILayout.PressedLabel = path;
        Wait(FrameTime);
    }

    /// <summary>The pointer held on the object for the given seconds; the finger follows it if it moves.</summary>
    public void Hold(string path, float seconds)
    {
        var g = Find(path);
        var data = new PointerEventData(EventSystem.current);
        var screen = ScreenPoint(g);
        // As in Unity, OnMouse* go to an object with a collider (a UI button has none).
        bool mouse = g.GetComponent<Collider2D>() != null;
        Input.SetPointer(screen, true);
        Send<IPointerDownHandler>(g, h => h.OnPointerDown(data));
        if (mouse) EngineLoop.SendMessageAll(g, "OnMouseDown");
        // The hold lasts at least one frame and ends early if the object is destroyed, in which
        // case no up or click events are sent.
        for (float t = 0; t < Math.Max(seconds, FrameTime) - 1e-4f && g; t += FrameTime)
        {
            Input.SetPointer(ScreenPoint(g), true);
            Wait(FrameTime);
        }
        if (!g) return;
        Input.SetPointer(ScreenPoint(g), false);
        Send<IPointerUpHandler>(g, h => h.OnPointerUp(data));
        if (mouse) EngineLoop.SendMessageAll(g, "OnMouseUp");
        // The click and OnMouseUpAsButton are sent only if the object is still active after
        // pointer up.
        if (g.activeInHierarchy)
        {
            if (mouse) EngineLoop.SendMessageAll(g, "OnMouseUpAsButton");
            Send<IPointerClickHandler>(g, h => h.OnPointerClick(data));
        }
        Wait(FrameTime);
    }

    /// <summary>A stroke through the points (world units) over half a second, the pointer held.</summary>
    public void Drag(float[] xy)
    {
        var cam = Camera.main;
        // Integer division pairs the values as x,y points, so an odd last value is ignored.
        var points = Enumerable.Range(0, xy.Length / 2).Select(i => cam.WorldToScreenPoint(new Vector3(xy[2 * i], xy[2 * i + 1]))).ToList();
        int steps = 15;
        for (int i = 0; i <= steps; i++)
        {
            // Over 16 positions, t runs from 0 to the last point's index; with 3 points, i = 8
            // gives t ≈ 1.07, so the pointer sits 7% of the way from point 1 to point 2.
            float t = (float)i / steps * (points.Count - 1);
            // The clamp makes the final step use the last segment at fraction 1, landing exactly
            // on the last point.
            int k = Math.Min((int)t, points.Count - 2);
            Input.SetPointer(points.Count == 1 ? points[0] : Vector3.Lerp(points[k], points[k + 1], t - k), true);
            Wait(FrameTime);
        }
        Input.SetPointer(points.Last(), false);
        Wait(FrameTime);
    }

    public void Key(string key)
    {
        // Other key names are parsed without regard to case.
        var code = key == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
        Input.SetKey(code, true);
        Wait(FrameTime);
        Input.SetKey(code, false);
        Wait(FrameTime);
    }

    public void Type(string path, string text)
    {
        var field = Find(path).GetComponent<InputField>();
        if (field == null) throw new HostError("no input field: " + path);
        field.text = text;
        // The end-edit event fires with the new text, as if the player had finished typing.
        field.onEndEdit.Invoke(field.text);
        Wait(FrameTime);
    }

    /// <summary>The screen, as text: the active objects under PATH with their texts and sprites.</summary>
    public void Show(string path)
    {
        if (GUILayout.Drawn.Count > 0) _out.WriteLine("GUI: " + string.Join(" ", GUILayout.Drawn.Select(l => "[" + l + "]")));
        // Without a path, every active root is shown; otherwise only the matched object's subtree.
        var roots = string.IsNullOrEmpty(path) ? EngineLoop.Roots.Where(g => g.activeSelf) : new[] { Find(path) };
        foreach (var r in roots) Show(r.transform, 0);
    }

    void Show(Transform t, int depth)
    {
        var g = t.gameObject;
        var bits = new List<string>();
        var text = g.GetComponent<Text>();
        // Newlines become spaces, so each object stays on one line.
        if (text != null && text.enabled && text.text != "") bits.Add("\"" + text.text.Replace("\n", " ") + "\"");
        var image = g.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) bits.Add("image:" + image.sprite.name);
        var sr = g.GetComponent<SpriteRenderer>();
        if (sr != null && sr.enabled && sr.sprite != null) bits.Add("sprite:" + sr.sprite.name);
        var input = g.GetComponent<InputField>();
        if (input != null) bits.Add("input:\"" + input.text + "\"");
        var button = g.GetComponent<Button>();
        if (button != null) bits.Add(button.interactable ? "[button]" : "[button off]");
        // Each line is the name indented two spaces per level and then its parts, for example "
        // Play  \"Start\" [button]".
        _out.WriteLine(new string(' ', depth * 2) + g.name + (bits.Count > 0 ? "  " + string.Join(" ", bits) : ""));
        // Inactive children are skipped along with their whole subtree.
        foreach (Transform c in t) if (c.gameObject.activeSelf) Show(c, depth + 1);
    }
}
