// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A scene object: a transform, components, an active flag, a tag and a layer.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool dontDestroyOnLoad;
        /// <summary>True for a prefab or other asset: it is never part of the running scene.</summary>
        internal bool isAsset;
        private Transform cachedTransform;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, while Unity only accepts layers 0 to 31 and reports
        /// an error for others.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            cachedTransform = new Transform();
            cachedTransform.Attach(this);
            components.Add(cachedTransform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return cachedTransform; } }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !selfActive) return false;
                Transform parent = cachedTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool wasActive = activeInHierarchy;
            selfActive = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) Engine.Activate(this);
            else if (wasActive && !isActive) Engine.Deactivate(this);
        }

        public bool CompareTag(string other) { return tag == other; }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            Serialization.FillDefaults(component);
            components.Add(component);
            if (activeInHierarchy) Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(this, type, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
            if (go.isAsset && !includeInactive && !go.selfActive) return;
            found.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        /// <summary>
        /// This stub walks up through inactive objects too, while Unity's GetComponentInParent
        /// skips components on inactive objects by default.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- finding ----

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    Transform found = root.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined just gives an empty array in this stub, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

}
