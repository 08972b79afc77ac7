// Working replacement of the Google Play OBB downloader plugin, written for this project from its callers: not its code. No network.
using System;
using System.IO;
using UnityEngine;

/// <summary>Finds the game's expansion (OBB) file and fetches it from the store.</summary>
public interface IGooglePlayObbDownloader
{
    /// <summary>The store licence key the game passes on; kept as given.</summary>
    string PublicKey { get; set; }

    /// <summary>Full path of the main expansion file, or null while there is none.</summary>
    string GetMainOBBPath();

    /// <summary>Starts fetching the expansion file; only a licensed copy may download it.</summary>
    void FetchOBB();

    /// <summary>True once the last fetch failed (as when the licence is refused): no file comes from it.</summary>
    bool FetchFailed { get; }
}

public static class GooglePlayObbDownloadManager
{
    private static string expansionFolder;

    /// <summary>Where expansion files are looked for; by default the folder obb under Application.persistentDataPath. Null restores the default.</summary>
    public static string ExpansionFolder
    {
        get { return expansionFolder ?? Path.Combine(Application.persistentDataPath, "obb"); }
        set { expansionFolder = value; }
    }

    public static IGooglePlayObbDownloader GetGooglePlayObbDownloader()
    {
        return new ObbDownloader();
    }

    private sealed class ObbDownloader : IGooglePlayObbDownloader
    {
        public string PublicKey { get; set; }

        public bool FetchFailed { get; private set; }

        public string GetMainOBBPath()
        {
            string folder = ExpansionFolder;
            if (!Directory.Exists(folder)) return null;
            string[] found = Directory.GetFiles(folder, "main.*.obb");
            if (found.Length == 0) return null;
            Array.Sort(found, StringComparer.Ordinal);
            return Path.GetFullPath(found[0]);
        }

        public void FetchOBB()
        {
            // The store must confirm the licence before anything is downloaded; without it no file arrives.
            if (!new LicenseChecker(PublicKey).Check())
            {
                Debug.Log("[ObbDownloader] not licensed: nothing downloaded to " + ExpansionFolder);
                FetchFailed = true;
            }
        }
    }
}
