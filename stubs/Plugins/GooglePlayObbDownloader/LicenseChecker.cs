// Working replacement of the store licence check used by the Google Play OBB downloader plugin, written for this project: not its code. It never grants a licence.
using UnityEngine;

/// <summary>
/// The store's licence check. There is no store here to confirm a licence, so every check is refused,
/// whatever key is given; the key is kept as given and never validated.
/// </summary>
public class LicenseChecker
{
    public string PublicKey { get; }

    public LicenseChecker(string publicKey) { PublicKey = publicKey; }

    /// <summary>Asks for the licence: always refused, and the refusal is logged.</summary>
    public bool Check()
    {
        Debug.LogWarning("[LicenseChecker] licence check refused");
        return false;
    }
}
