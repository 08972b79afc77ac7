// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A list of listeners, wired in a scene or by code, called by Invoke.</summary>
    [Serializable]
    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }
        public void RemoveListener(UnityAction call) { listeners -= call; }
        public void RemoveAllListeners() { listeners = null; }
        public void Invoke() { if (listeners != null) listeners(); }
    }
}
