// Plain stand-in for the Facebook sign-in service, written for this project: no network, not its code.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sign-in to the social network: Login answers on a later frame, as a real sign-in would, from
/// UserAcceptsLogin; Logout clears the state at once.
/// </summary>
public class FacebookIntegrationManager : MonoBehaviour
{
    /// <summary>Whether the user completes the sign-in; tests may set it false to cancel.</summary>
    public static bool UserAcceptsLogin = true;

    public static FacebookIntegrationManager Instance;

    public event Action OnFacebookLogin;
    public event Action OnFacebookLoginCancelled;

    private bool loggedIn;
    private bool loginPending;

    private void Awake() { Instance = this; }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public bool IsLoggedIn() { return loggedIn; }

    public void Login()
    {
        if (loginPending) return;
        // StartCoroutine gives null when the object is inactive: then no answer comes and a later Login may try again.
        loginPending = StartCoroutine(AnswerLogin()) != null;
    }

    public void Logout()
    {
        loggedIn = false;
    }

    private IEnumerator AnswerLogin()
    {
        yield return null;
        loginPending = false;
        if (UserAcceptsLogin)
        {
            loggedIn = true;
            OnFacebookLogin?.Invoke();
        }
        else
        {
            OnFacebookLoginCancelled?.Invoke();
        }
    }
}
