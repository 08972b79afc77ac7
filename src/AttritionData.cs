using UnityEngine;

/// <summary>
/// The wear of an item. CurrentDurability goes down from Durability as the item is used. Once the
/// ratio of the two falls to BreakPoint the item is weakened and can break at any use; at 0 it is
/// broken.
/// </summary>
[System.Serializable]
public class AttritionData
{
    [SerializeField]
    private float durability;
    public float Durability { get { return durability; } }

    [SerializeField]
    private float currentDurability;
    public float CurrentDurability { get { return currentDurability; } set { currentDurability = value; } }

    /// <summary>
    /// A ratio of Durability, from 0 to 1. For example 0.2 with durability 100 means 20 points left.
    /// </summary>
    [SerializeField]
    private float breakPoint;
    public float BreakPoint { get { return breakPoint; } }

    [SerializeField]
    private bool isWeakened;
    public bool IsWeakened { get { return isWeakened; } set { isWeakened = value; } }

    [SerializeField]
    private bool isBroken;
    public bool IsBroken { get { return isBroken; } set { isBroken = value; } }
}
