using UnityEngine;

/// <summary>
/// Marks the description panel of the item to buy or to sell, which ShopAbstractController finds
/// by name under its master scroll view and scrolls to.
/// </summary>
public class ShopItemDescriptionComponent : MonoBehaviour
{
}
