// Stands in for iTween (tweening library): a working replacement written from its callers; easing is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// No easetype argument is read in this stub, so every tween runs linearly, where iTween shapes
    /// its progress by the chosen ease curve.
    /// </summary>
    public enum EaseType { linear, easeInSine, easeOutQuart, easeInOutCubic, easeOutBack, easeOutElastic, easeOutBounce }

    string kind, onUpdate, onComplete;
    Hashtable args = new Hashtable();
    GameObject updateTarget, completeTarget;
    float time, delay, elapsed;
    bool started, local, pingPong, back;
    Vector3[] points;
    object from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

    /// <summary>Ends every tween on the object at once: none of them updates or completes again.</summary>
    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) End(t);
    }

    static void End(iTween t)
    {
        t.enabled = false;
        Destroy(t);
    }

    static void Launch(GameObject target, string kind, Hashtable hash)
    {
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        foreach (DictionaryEntry e in hash) t.args[((string)e.Key).ToLowerInvariant()] = e.Value;
        var a = t.args;
        // A tween given no time gets 0 here and finishes at once, where iTween falls back to a
        // default duration of one second.
        t.time = Convert.ToSingle(a["time"]);
        t.delay = Convert.ToSingle(a["delay"]);
        t.local = a["islocal"] is bool b && b;
        t.pingPong = "pingpong".Equals((a["looptype"] as string)?.ToLowerInvariant());
        t.onUpdate = (string)a["onupdate"];
        t.onComplete = (string)a["oncomplete"];
        t.updateTarget = (GameObject)a["onupdatetarget"] ?? target;
        t.completeTarget = (GameObject)a["oncompletetarget"] ?? target;
        t.from = a["from"];
        t.to = a["to"];
    }

    /// <summary>Runs when the delay is over: a running tween of the same kind (values apart) gives way to this one.</summary>
    void Begin()
    {
        started = true;
        foreach (var o in GetComponents<iTween>())
            if (o != this && o.started && o.kind == kind && kind != "value") End(o);
        if (kind == "value")
        {
            if (from is Vector3 f) points = new[] { f, (Vector3)to };
            return;
        }
        if (kind == "color")
        {
            var rs = GetComponentsInChildren<SpriteRenderer>();
            from = rs.Length > 0 ? rs[0].color.a : 1f;
            to = args["alpha"];
            return;
        }
        // A path is followed here in straight segments between its points, where iTween moves
        // along a curve through them.
        if (args["path"] is Vector3[] path) { points = path; return; }
        var cur = kind == "move" ? (local ? transform.localPosition : transform.position)
            : kind == "scale" ? transform.localScale : (local ? transform.localEulerAngles : transform.eulerAngles);
        points = new[] { cur, new Vector3(Axis("x", cur.x), Axis("y", cur.y), Axis("z", cur.z)) };
    }

    float Axis(string key, float current)
    {
        if (args[key] == null) return current;
        float v = Convert.ToSingle(args[key]);
        return kind == "rotate" ? current + ((v - current) % 360 + 540) % 360 - 180 : v;
    }

    /// <summary>The value at p (0..1): piecewise linear through the points, else between from and to.</summary>
    object Value(float p)
    {
        if (points != null)
        {
            float s = p * (points.Length - 1);
            int i = Math.Min((int)s, points.Length - 2);
            return points[i] + (points[i + 1] - points[i]) * (s - i);
        }
        if (from is Color c) return Color.Lerp(c, (Color)to, p);
        float a = Convert.ToSingle(from);
        return a + (Convert.ToSingle(to) - a) * p;
    }

    void Apply(object v)
    {
        switch (kind)
        {
            case "move": if (local) transform.localPosition = (Vector3)v; else transform.position = (Vector3)v; break;
            case "scale": transform.localScale = (Vector3)v; break;
            case "rotate": if (local) transform.localEulerAngles = (Vector3)v; else transform.eulerAngles = (Vector3)v; break;
            case "color":
                foreach (var r in GetComponentsInChildren<SpriteRenderer>()) { var c = r.color; c.a = (float)v; r.color = c; }
                break;
        }
        if (onUpdate != null) updateTarget.SendMessage(onUpdate, Fit(updateTarget, onUpdate, v));
    }

    /// <summary>Converts the value to the receiver's parameter type (a float counted up for an int handler).</summary>
    static object Fit(GameObject go, string method, object v)
    {
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            var m = EngineLoop.FindMethod(c.GetType(), method);
            if (m != null && m.GetParameters().Length == 1) return Convert.ChangeType(v, m.GetParameters()[0].ParameterType);
        }
        return v;
    }

    void Update()
    {
        if (!started)
        {
            if ((delay -= Time.deltaTime) > 0) return;
            Begin();
        }
        elapsed += Time.deltaTime;
        float p = Math.Min(elapsed / time, 1f);
        Apply(Value(back ? 1 - p : p));
        if (p < 1) return;
        if (onComplete != null) completeTarget.SendMessage(onComplete);
        if (pingPong) { back = !back; elapsed = 0; }
        else End(this);
    }
}
