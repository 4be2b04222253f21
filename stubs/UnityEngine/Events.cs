// Stand-in for Unity's UnityEngine.Events: UnityEvent and UnityAction; listeners run in the order they were added.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> _persistent = new List<UnityAction>(), _calls = new List<UnityAction>();

        /// <summary>Not Unity API: a listener the scene holds (set in the inspector). As in Unity, it runs first
        /// and RemoveAllListeners leaves it.</summary>
        public void AddPersistentListener(UnityAction call) { _persistent.Add(call); }
        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void RemoveListener(UnityAction call) { _calls.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke() { foreach (var c in _persistent.Concat(_calls).ToList()) c(); }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in _calls.ToList()) c(arg0); }
    }
}
