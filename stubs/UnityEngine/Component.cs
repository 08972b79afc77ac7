// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part of a GameObject; finds its siblings through the object.</summary>
    public class Component : Object
    {
        private GameObject owner;

        internal virtual void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public bool CompareTag(string other) { return owner.tag == other; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    /// <summary>A script: the engine calls its Awake, OnEnable, Start, Update... by name, and runs its coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step(Coroutine.Phase.Now);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Runs(routine)) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) { Engine.ScheduleInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.ScheduleInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
