// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub's Space has only Self, while Unity's enum also has World.
    /// </summary>
    public enum Space { Self }

    /// <summary>Position, rotation and scale in a hierarchy of parents and children.</summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // ---- hierarchy ----

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.isAsset) Engine.MarkAsset(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) Engine.Activate(gameObject);
            else if (wasActive && !isActive) Engine.Deactivate(gameObject);
        }

        private static float Div(float a, float b) { return b == 0f ? a : a / b; }

        /// <summary>
        /// A root transform gives 0 here, while Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        /// <summary>Finds a child by name, or a descendant by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == other) return true;
            return false;
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        // ---- space conversions ----

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        // ---- movement ----

        public void Translate(float x, float y, float z) { Translate(x, y, z, Space.Self); }

        /// <summary>
        /// The relativeTo argument is ignored, so movement is always along this transform's
        /// rotation, as Unity does for Space.Self.
        /// </summary>
        public void Translate(float x, float y, float z, Space relativeTo) { position += rotation * new Vector3(x, y, z); }

        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction);
        }

        internal void CopyLocal(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
        }
    }
}
