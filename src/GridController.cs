using UnityEngine;

/// <summary>
/// Marks the grid of a shop's scroll view, the buy, sell or repair list that ShopAbstractController
/// finds under each scroll view.
/// </summary>
public class GridController : MonoBehaviour
{
}
