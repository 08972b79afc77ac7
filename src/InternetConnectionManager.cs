using UnityEngine;

/// <summary>
/// Tells whether the device can reach the internet. It lives from the boot scene on.
/// </summary>
public class InternetConnectionManager : MonoBehaviour
{
    private static InternetConnectionManager instance;
    public static InternetConnectionManager Instance { get { return instance; } }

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

    public bool CheckInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
