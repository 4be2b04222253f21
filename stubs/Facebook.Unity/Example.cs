// Stands in for the Facebook SDK's example helpers (MenuBase, LogView, Constants), plain: buttons are GUILayout buttons the host presses by label.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        public string Status { get; protected set; }

        protected abstract void GetGui();

        void OnGUI() { GetGui(); }

        protected bool Button(string label) { return GUILayout.Button(label); }

        protected void HandleResult(IResult result)
        {
            Status = result.Error ?? result.RawResult;
            LogView.AddLog(Status);
        }
    }

    public static class LogView
    {
        public static void AddLog(string log) { Debug.Log(log); }
    }

    public static class Constants
    {
        public static bool IsMobile { get { return true; } }
    }
}
