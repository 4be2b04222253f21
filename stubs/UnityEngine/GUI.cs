// Stands in for Unity's immediate-mode GUI (GUILayout), plain: nothing is drawn; the host presses a button by its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        /// <summary>The label the host presses: the button drawn with it answers true during the next OnGUI pass.</summary>
        public static string PressedLabel;
        /// <summary>The labels of the buttons drawn in the last OnGUI pass.</summary>
        public static readonly List<string> Drawn = new List<string>();

        internal static void BeginFrame() { Drawn.Clear(); }
        internal static void EndFrame() { PressedLabel = null; }

        public static bool Button(string text)
        {
            Drawn.Add(text);
            return text == PressedLabel;
        }
    }
}
