/*
 * Holds build metadata set in the Inspector: bundle version, identifier, the expansion-file flag
 * and a date. It exposes this through a static Instance. Awake registers the first instance and
 * logs an error for any later one without replacing it. OnDestroy clears Instance only when the
 * registered object goes away, so Instance is null before the first Awake and after that object is
 * destroyed.
 */
using UnityEngine;

public class VersionController : MonoBehaviour
{
    public static VersionController Instance
    {
        get
        {
            return instance;
        }
    }
    private static VersionController instance;

    //Version of the application this script is attached to.
    [SerializeField]
    [DisableAttribute]
    string bundleVersion;

    public string BundleVersion
    {
        get
        {
            return bundleVersion;
        }
    }

    [DisableAttribute]
    [SerializeField]
    string bundleIdentifier;
    const string BETA_BUNDLE_IDENTIFIER = "com.example.app";
    public string BundleIdentifier
    {
        get
        {
            return bundleIdentifier;
        }
    }

    [SerializeField]
    [DisableAttribute]
    bool useExpansionFiles;

    [SerializeField]
    [DisableAttribute]
    string date;

    public string Date
    {
        get
        {
            return date;
        }
    }

    public bool UseExpansionFiles
    {
        get
        {
            return useExpansionFiles;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // The duplicate stays alive; only the first registered object is reachable through
            // Instance.
            Debug.LogError("[VersionController] " + "VersionController has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public bool BundleIdentifierIsBeta()
    {
        // C# string equality is ordinal and case-sensitive, so only an exact match counts as beta.
        return bundleIdentifier == BETA_BUNDLE_IDENTIFIER;
    }
}
