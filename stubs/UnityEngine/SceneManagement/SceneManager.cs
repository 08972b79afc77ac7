// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loads a scene at the end of the frame: the current scene's objects go (but those kept with
    /// DontDestroyOnLoad) and the host builds the named scene.</summary>
    public static class SceneManager
    {
        internal static string activeScene = "";

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }

        /// <summary>Loads in the background over Engine.AsyncLoadSeconds, then replaces the current scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestSceneAsync(sceneName); }
    }
}
