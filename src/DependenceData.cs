using UnityEngine;

/// <summary>
/// The item another item needs in the same equipment to be used, such as the arrows of a bow.
/// </summary>
[System.Serializable]
public class DependenceData
{
    [SerializeField]
    private string dependenceItemId;
    public string DependenceItemId { get { return dependenceItemId; } }
}
