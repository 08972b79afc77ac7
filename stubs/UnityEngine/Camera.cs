// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A view: nothing renders, but its projection between world, viewport and screen is real.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        private float HalfHeightAt(float depth)
        {
            return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>x and y from 0 to 1 across the view, z the depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            if (halfHeight == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * halfHeight * aspect), 0.5f + local.y / (2f * halfHeight), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    /// <summary>An on-screen text of the old GUI: plain state.</summary>
    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material((Shader)null);
    }

    /// <summary>Loads a local file given as a file:// address; there is no network, so any other address fails.</summary>
    public class WWW : YieldInstruction, System.IDisposable
    {
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        private WWW(string url)
        {
            const string scheme = "file://";
            string path = url.StartsWith(scheme) ? url.Substring(scheme.Length) : null;
            if (path == null || !System.IO.File.Exists(path)) error = "Cannot load " + url;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        /// <summary>Nothing is held here to release.</summary>
        public void Dispose() { }
    }
}
