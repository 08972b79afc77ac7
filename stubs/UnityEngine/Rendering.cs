// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
// Nothing is drawn: renderers, materials, shaders, textures and sprites are plain state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name, one object a name.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader) || shader.destroyed) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }

        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
        public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
        public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : Color.clear; }
        public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Texture)v : null; }
    }

    /// <summary>Holds shared materials; reading material or materials gives this renderer its own copies, as in the engine.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        private bool instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; instanced = false; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    instanced = true;
                }
                return sharedMaterials.ToArray();
            }
            set { sharedMaterials = value.ToArray(); instanced = true; }
        }

        public Material material
        {
            get { Material[] all = materials; return all.Length > 0 ? all[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing: it holds its clip and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Emits nothing: it holds whether it is playing.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Assets by path: one the host or a test added, else a blank placeholder named after the path.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, System.Type type)
        {
            Object asset = Engine.FindResource(path);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) return Engine.CreatePrefab(name);
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            var placeholder = (Object)System.Activator.CreateInstance(type, true);
            placeholder.name = name;
            return placeholder;
        }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
