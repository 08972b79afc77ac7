using System.Collections.Generic;
using Ui;
using UnityEngine;

/// <summary>
/// Keeps the player storage window, on whose object it sits, in step with the player's pack and
/// the storage: it fills both lists, and the player's level, each time the window shows, moves an
/// item put down on the store area into the storage and one put down on the carry area into the
/// pack, and closes the window.
/// </summary>
[RequireComponent(typeof(UIPlayerStorageWindow))]
public class PlayerStorageController : MonoBehaviour
{
    [SerializeField]
    private Backpack storage;

    private UIPlayerStorageWindow window;
    private List<Item> packItems;
    private List<Item> storageItems;

    void Awake()
    {
        window = GetComponent<UIPlayerStorageWindow>();
        window.OnDropItemOnStoreArea = StoreItem;
        window.OnDropItemOnCarryArea = CarryItem;
        window.OnOutsideCloseButtonClicked = CloseWindow;
    }

    /// <summary>
    /// The window's object is enabled each time it shows; as the scene starts the player may not be
    /// there yet.
    /// </summary>
    void OnEnable()
    {
        if (PlayerComponent.Instance != null)
        {
            UpdateItemDesks();
        }
    }

    private void StoreItem(int slot)
    {
        storage.Pack(packItems[slot]);
        Debug.Log("[PlayerStorageController] " + packItems[slot].ItemData.Name + " stored.");
        UpdateItemDesks();
    }

    private void CarryItem(int slot)
    {
        PlayerComponent.Instance.Backpack.Pack(storageItems[slot]);
        Debug.Log("[PlayerStorageController] " + storageItems[slot].ItemData.Name + " taken from the storage.");
        UpdateItemDesks();
    }

    private void CloseWindow()
    {
        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIPlayerStorageWindow);
    }

    private void UpdateItemDesks()
    {
        packItems = PlayerComponent.Instance.Backpack.Items;
        storageItems = storage.Items;
        window.UpdateItemDesks(packItems, storageItems);
        window.UpdatePlayerLevel(PlayerComponent.Instance.GetLevel());
        Debug.Log("[PlayerStorageController] The storage shows the player's level, " + PlayerComponent.Instance.GetLevel() + ".");
    }
}
