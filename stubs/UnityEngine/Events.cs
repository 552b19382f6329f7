// A plain stand-in for the Unity engine, which can't be had here: actions and events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private List<UnityAction> currentListeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => currentListeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in currentListeners.ToArray())
            {
                call();
            }
        }
    }
}
