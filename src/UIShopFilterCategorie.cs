/*
 * A filter button: UpdateFilterCategorie stores a category and sets its sprite, and a click passes
 * that stored category to the shop window's OnFilterClick.
 */
using UnityEngine;

public class UIShopFilterCategorie : MonoBehaviour {

    [SerializeField] private UISprite sprite;
    [SerializeField] private Ui.UIShopWindow window;
    
    private ItemsManager.ItemCategorieEnum categorie;

    public void OnFilterClick()
    {
        window.OnFilterClick(categorie);
    }

    public void UpdateFilterCategorie(string spriteName, ItemsManager.ItemCategorieEnum newCategorie)
    {
        categorie = newCategorie;
        sprite.spriteName = spriteName;
    }
}
