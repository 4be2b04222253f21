using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the stroke the player draws while this object is active and, on release, reports the sign
/// it looks like: "i" (a vertical line), "line" (a horizontal one) or "v". Taps and other shapes
/// report nothing.
/// </summary>
public class SlicesGestureRecognizer : MonoBehaviour {
    private List<Vector3> _points = new List<Vector3>();

    void OnDisable() {
        _points.Clear();
    }

    void Update() {
        if (Input.GetMouseButton(0)) {
            _points.Add(Input.mousePosition);
        }
        else if (_points.Count > 0) {
            string sign = Recognize(_points);
            _points.Clear();
            if (sign != null) {
                SlicesLevelController.Instance().OnGestureRecognition(sign);
            }
        }
    }

    /// <summary>
    /// Strokes shorter than a tenth of the screen height are taps. A "v" goes down and comes back
    /// up by at least half its height on each side; otherwise a stroke twice as tall as wide is an
    /// "i" and one twice as wide as tall is a "line".
    /// </summary>
    private string Recognize(List<Vector3> points) {
        Vector3 min = points[0];
        Vector3 max = points[0];
        for (int i = 1; i < points.Count; i++) {
            min = Vector3.Min(min, points[i]);
            max = Vector3.Max(max, points[i]);
        }
        float width = max.x - min.x;
        float height = max.y - min.y;
        if (Mathf.Max(width, height) < Screen.height / 10f) {
            return null;
        }
        float down = points[0].y - min.y;
        float up = points[points.Count - 1].y - min.y;
        if (down > height / 2 && up > height / 2 && width > height / 4) {
            return "v";
        }
        if (height > width * 2) {
            return "i";
        }
        if (width > height * 2) {
            return "line";
        }
        return null;
    }
}
