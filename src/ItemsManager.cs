using UnityEngine;

/// <summary>
/// What the windows share about items: the categories the shop sorts them by, and the pictures of
/// items and in-app products, loaded by name from the resources.
/// </summary>
public static class ItemsManager
{
    /// <summary>
    /// All takes in every category; the shop's filter buttons get these in order.
    /// </summary>
    public enum ItemCategorieEnum
    {
        All,
        Weapons,
        Armors,
        Consumables
    }

    private const string ITEM_TEXTURES_PATH = "Items/";
    private const string IN_APP_TEXTURES_PATH = "InApp/";

    /// <summary>
    /// The item's picture, named after its id.
    /// </summary>
    public static Texture GetItemResourcesTexture(Item item)
    {
        return Resources.Load<Texture>(ITEM_TEXTURES_PATH + item.ItemData.Id);
    }

    public static Texture GetInAppTexture(string textureName)
    {
        return Resources.Load<Texture>(IN_APP_TEXTURES_PATH + textureName);
    }
}
