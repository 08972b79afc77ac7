// Working replacement of the Android runtime-permission plugin, written for this project from its callers: not its code.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidPermission
{
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
}

/// <summary>Runtime permissions: a request is answered as the device's prompt would, from GrantOnRequest.</summary>
public static class UniAndroidPermission
{
    private static readonly HashSet<string> granted = new HashSet<string>();

    /// <summary>What the user answers to a permission prompt; set by the host and the tests. False = denied.</summary>
    public static bool GrantOnRequest = false;

    public static bool IsPermitted(string permission)
    {
        return granted.Contains(permission);
    }

    /// <summary>Asks for the permission: an already granted one is allowed at once, else the prompt's answer decides.</summary>
    public static void RequestPremission(string permission, Action onAllow, Action onDeny)
    {
        if (!granted.Contains(permission))
        {
            Debug.Log("[AndroidPermission] " + permission + (GrantOnRequest ? " granted" : " denied"));
            if (!GrantOnRequest)
            {
                onDeny?.Invoke();
                return;
            }
            granted.Add(permission);
        }
        onAllow?.Invoke();
    }

    /// <summary>Forgets every granted permission.</summary>
    public static void Reset() { granted.Clear(); }
}
