using UnityEngine;

/// <summary>
/// A place the guide arrow can point the player to; the sequences hand it to the ArrowController.
/// </summary>
public class ArrowCheckpoint : MonoBehaviour
{
}
