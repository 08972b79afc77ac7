using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Ui;

/// <summary>
/// Runs before the menu. It checks connectivity and asks whether to download. It then ensures
/// storage permission, fetches the OBB and loads the menu scene.
/// </summary>
public class BushidoObbDownloader : MonoBehaviour
{
	private static string PublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    private UIPreObbDownloaderWindow uiPreObbDownloader;
    private bool isDownloading = false;

    private IGooglePlayObbDownloader m_obbDownloader;

    private IEnumerator coroutineCheckInternetConnection;
    private IEnumerator coroutineDownload;

    private void Awake ()
    {
        coroutineCheckInternetConnection = CoroutineCheckInternetConnection ();
        coroutineDownload = CoroutineDownload();
    }

    private void Start ()
	{
		m_obbDownloader = GooglePlayObbDownloadManager.GetGooglePlayObbDownloader ();
		m_obbDownloader.PublicKey = PublicKey;

		// The boot flow: ask before downloading a missing OBB, else go on to the menu.
		if (NeedToDownloadObb ()) {
			Run ();
		} else {
			GameState.state = GameState.STATE.Menu;
			SceneManager.LoadScene (GameState.state.ToString (), LoadSceneMode.Single);
		}
	}

	/// <summary>
	/// True only when the build uses expansion files and no main OBB is present yet.
	/// </summary>
	public bool NeedToDownloadObb ()
	{
		return VersionController.Instance.UseExpansionFiles && m_obbDownloader.GetMainOBBPath() == null;
	}

	/// <summary>
	/// Call once. Each call subscribes the window handlers again.
	/// </summary>
	public void Run()
	{
        uiPreObbDownloader = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIPreObbDownloaderWindow) as UIPreObbDownloaderWindow;
        uiPreObbDownloader.OnInternetConnectionRetryClicked += OnInternetConnectionRetryClicked;
        uiPreObbDownloader.OnDownloadNoClicked += OnDownloadNoClicked;
        uiPreObbDownloader.OnDownloadYesClicked += OnDownloadYesClicked;

        CheckInternetConnection ();
    }



    private void Download ()
    {
        // The flag keeps a second tap from starting a parallel fetch while one runs. A fresh
        // enumerator is used each time, because a finished one cannot be restarted.
        if (!isDownloading)
        {
            StopCoroutine(coroutineDownload);
            coroutineDownload = CoroutineDownload();
            StartCoroutine(coroutineDownload);
        }
    }

    private IEnumerator CoroutineDownload()
    {
        uiPreObbDownloader.CloseAllSubpanels ();
        uiPreObbDownloader.ShowSubpanelPopupMessage ();
        uiPreObbDownloader.SetPopupMessageText ("Downloading...");

        isDownloading = true;
        m_obbDownloader.FetchOBB();

        // Waiting while the file is downloaded...
        string mainPath;
        // Polls twice per second until the downloader reports a main OBB path or a failed fetch,
        // which asks again whether to download.
        do
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = m_obbDownloader.GetMainOBBPath();
        } while (mainPath == null && !m_obbDownloader.FetchFailed);

        if (mainPath == null)
        {
            uiPreObbDownloader.CloseSubpanelPopupMessage ();
            uiPreObbDownloader.ShowSubpanelWantToDownload ();
            isDownloading = false;
            yield break;
        }

        // Still need to wait for caching...
        string uri = "file://" + mainPath;
        // Version 0 with a file uri loads the OBB through Unity's cache. Only an error-free load
        // completes the flow. On error the popup closes and the window asks again whether to
        // download.
        WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
        yield return www;

        if (www.error == null)
        {
            ObbDownloadCompleted ();
        }
        else
        {
            uiPreObbDownloader.ShowSubpanelWantToDownload ();
        }
        www.Dispose ();

        uiPreObbDownloader.CloseSubpanelPopupMessage ();
        isDownloading = false;
    }

	private void ObbDownloadCompleted()
	{
        AnalyticsManager.Instance.TrackInitialCodeFlow (101, "101) Download of OBB file completed.");

        // Unsubscribes before leaving the scene, so the window no longer calls into this
        // downloader.
        uiPreObbDownloader.OnInternetConnectionRetryClicked -= OnInternetConnectionRetryClicked;
        uiPreObbDownloader.OnDownloadNoClicked -= OnDownloadNoClicked;
        uiPreObbDownloader.OnDownloadYesClicked -= OnDownloadYesClicked;

        GameState.state = GameState.STATE.Menu;
        SceneManager.LoadScene (GameState.state.ToString (), LoadSceneMode.Single);
    }

    private void CheckInternetConnection ()
    {
        // Uses a fresh enumerator each time, because a finished IEnumerator cannot be restarted by
        // StartCoroutine.
        StopCoroutine (coroutineCheckInternetConnection);
        coroutineCheckInternetConnection = CoroutineCheckInternetConnection ();
        StartCoroutine (coroutineCheckInternetConnection);
    }

    private IEnumerator CoroutineCheckInternetConnection ()
    {
        uiPreObbDownloader.CloseAllSubpanels ();
        uiPreObbDownloader.ShowSubpanelPopupMessage ();
        uiPreObbDownloader.SetPopupMessageText ("Checking internet connection...");

        bool hasInternetConnection = false;
        // Up to five checks one second apart. A missing connection is reported after about 5 s.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds (1f);

            hasInternetConnection = InternetConnectionManager.Instance.CheckInternetConnection ();
            if (hasInternetConnection)
            {
                break;
            }
        }

        uiPreObbDownloader.CloseSubpanelPopupMessage ();

        if (hasInternetConnection)
        {
            uiPreObbDownloader.ShowSubpanelWantToDownload ();
        }
        else
        {
            uiPreObbDownloader.ShowSubpanelNoInternetConnection ();
        }
    }

    private void OnDownloadYesClicked()
	{
		// Writing the OBB needs external storage permission. Denying it quits the app, as does
		// declining the download.
		if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
			Download ();
		} else {
			UniAndroidPermission.RequestPremission (AndroidPermission.WRITE_EXTERNAL_STORAGE, ExternalPermissionGaranted, ExternalPermissionDenied);
		}
    }

	private void ExternalPermissionGaranted()
	{
		Download ();
	}

	private void ExternalPermissionDenied()
	{		
		Application.Quit ();
	}

	private void OnDownloadNoClicked()
	{
        Application.Quit ();
	}

	private void OnInternetConnectionRetryClicked ()
	{
        CheckInternetConnection ();
	}
}
