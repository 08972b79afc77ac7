using UnityEngine;

/// <summary>
/// The trail a weapon leaves as it swings. Its colour at the start of the trail fades it in and out.
/// </summary>
public class BushidoTrail : MonoBehaviour
{
    public Color startColor = Color.white;
}
