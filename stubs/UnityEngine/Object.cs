// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of every engine object: a name, and a null-like state once destroyed.</summary>
    public class Object
    {
        private static int nextId = 1;
        private readonly int instanceId = nextId++;
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        public override int GetHashCode() { return instanceId; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- destruction ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found.ToArray();
        }

        // ---- instantiation ----

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, true, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, position, rotation);
        }
    }
}
