using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene in the background and reports how far the load has gone, for the windows that
/// cover it. It lives from the boot scene on.
/// </summary>
public class LoadingSceneManager : MonoBehaviour
{
    /// <summary>
    /// The color the screen fades to while a scene loads.
    /// </summary>
    public static Color loadFadeColor = Color.black;

    private static LoadingSceneManager instance;
    public static LoadingSceneManager Instance { get { return instance; } }

    private AsyncOperation loading;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The next scene covers the load with a fade out from the load color.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        Ui.UIManager.startFadeOutOnStart = true;
        loading = SceneManager.LoadSceneAsync(sceneName);
    }

    public bool IsLoading()
    {
        return loading != null && !loading.isDone;
    }

    /// <summary>
    /// From 0 to 1; 0 when nothing loads.
    /// </summary>
    public float GetLoadingProgress()
    {
        return loading == null ? 0f : loading.progress;
    }
}
