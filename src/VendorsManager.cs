using UnityEngine;
using Ui;

/// <summary>
/// The vendors of the hub, reached from the HUD's vendor buttons: the merchant, the cook, the
/// priest and the in-app vendor open the shop, the smith the upgrade window, where the player pays
/// the smith's next level; the world map button loads the world map.
/// </summary>
public class VendorsManager : MonoBehaviour
{
    /// <summary>
    /// What a vendor's level asks of the player, as the upgrade window shows it: mon (Price), koku
    /// and a number of upgrade items, with the vendor's title and words and the level's items.
    /// </summary>
    [System.Serializable]
    public class VendorLevelData
    {
        [SerializeField]
        private string title;
        public string Title { get { return title; } }

        [SerializeField]
        private string dialog;
        public string Dialog { get { return dialog; } }

        [SerializeField]
        private int price;
        public int Price { get { return price; } }

        [SerializeField]
        private int koku;
        public int Koku { get { return koku; } }

        [SerializeField]
        private int item;
        public int Item { get { return item; } }

        /// <summary>
        /// The seven items the upgrade window shows for the level, one per slot: head, the two
        /// shoulders, body, legs, hands, feet.
        /// </summary>
        [SerializeField]
        private Item[] items;
        public Item[] Items { get { return items; } }
    }

    /// <summary>
    /// Koku is an item in the player's backpack, counted by its id.
    /// </summary>
    private const string KOKU_ID = "C_Koku";

    /// <summary>
    /// The levels the smith has reached; the upgrade window shows the next one, smithLevels[smithLevel].
    /// </summary>
    [SerializeField]
    private int smithLevel;

    /// <summary>
    /// What each of the smith's levels asks, the first for level 1.
    /// </summary>
    [SerializeField]
    private VendorLevelData[] smithLevels;

    [SerializeField]
    private string smithSpriteName;

    /// <summary>
    /// The item the smith's levels ask for, counted by its id in the player's backpack.
    /// </summary>
    [SerializeField]
    private Item smithUpgradeItem;

    private UIShopUpgradeWindow upgradeWindow;

    /// <summary>
    /// Start runs after HudManager's Awake, so its instance is there to hand the clicks on.
    /// </summary>
    void Start()
    {
        HudManager.Instance.OnMerchantButtonClick += ShowShopWindow;
        HudManager.Instance.OnIAPVendorButtonClick += ShowShopWindow;
        HudManager.Instance.OnCookButtonClick += ShowShopWindow;
        HudManager.Instance.OnPriestButtonClick += ShowShopWindow;
        HudManager.Instance.OnSmithButtonClick += ShowUpgradeWindow;
        HudManager.Instance.OnWorldMapButtonClick += WorldMapManager.Instance.LoadWorldMapScene;
    }

    private void ShowShopWindow()
    {
        UIManager.Instance.ShowWindow(UIEnumIdentifier.UIShopWindow);
    }

    /// <summary>
    /// The smith at his last level has no upgrade to show.
    /// </summary>
    private void ShowUpgradeWindow()
    {
        if (smithLevel < smithLevels.Length)
        {
            upgradeWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIShopUpgradeWindow) as UIShopUpgradeWindow;
            upgradeWindow.OnOutsideYesButtonClick = UpgradeSmith;
            ConfigureUpgradeWindow();
        }
        else
        {
            Debug.Log("[VendorsManager] The smith is at his last level, " + smithLevel + ".");
        }
    }

    /// <summary>
    /// Shows the smith's next level, its items and what it asks, each checked against what the
    /// player has; Yes is enabled only when the player has all three.
    /// </summary>
    private void ConfigureUpgradeWindow()
    {
        VendorLevelData next = smithLevels[smithLevel];
        bool hasMon = PlayerComponent.Instance.GetMon() >= next.Price;
        bool hasKoku = CountPacked(KOKU_ID) >= next.Koku;
        bool hasItem = CountPacked(smithUpgradeItem.ItemData.Id) >= next.Item;
        bool hasAll = hasMon && hasKoku && hasItem;
        upgradeWindow.ConfigureWindow(next, smithSpriteName, smithLevel + 1, smithUpgradeItem.ItemData.Name, hasMon, hasKoku, hasItem);
        upgradeWindow.SetItems(next.Items);
        if (hasAll)
        {
            upgradeWindow.EnableYesButton();
        }
        else
        {
            upgradeWindow.DisableYesButton();
        }
        Debug.Log("[VendorsManager] The smith's level " + (smithLevel + 1) + " asks " + next.Price + " mon, " + next.Koku + " koku and " + next.Item + " "
            + smithUpgradeItem.ItemData.Name + "; Yes is " + (hasAll ? "enabled." : "disabled."));
    }

    /// <summary>
    /// The window's Yes: the player pays the smith's next level and the smith reaches it; the window
    /// shows the level after, or closes after the last.
    /// </summary>
    private void UpgradeSmith()
    {
        VendorLevelData next = smithLevels[smithLevel];
        PlayerComponent.Instance.AddMon(-next.Price);
        TakePacked(KOKU_ID, next.Koku);
        TakePacked(smithUpgradeItem.ItemData.Id, next.Item);
        smithLevel++;
        Debug.Log("[VendorsManager] The smith reaches level " + smithLevel + ".");
        if (smithLevel < smithLevels.Length)
        {
            ConfigureUpgradeWindow();
        }
        else
        {
            UIManager.Instance.CloseWindow(UIEnumIdentifier.UIShopUpgradeWindow);
        }
    }

    /// <summary>
    /// The quantity of the player's packed item of this id, 0 when none is packed.
    /// </summary>
    private static int CountPacked(string id)
    {
        Item item = PlayerComponent.Instance.Backpack.GetQuestItemById(id);
        return item != null ? item.ItemData.Quantity : 0;
    }

    /// <summary>
    /// Takes that many of the player's packed item of this id; the last one leaves the backpack.
    /// </summary>
    private static void TakePacked(string id, int quantity)
    {
        Backpack backpack = PlayerComponent.Instance.Backpack;
        Item item = backpack.GetQuestItemById(id);
        if (quantity < item.ItemData.Quantity)
        {
            item.ItemData.Quantity = item.ItemData.Quantity - quantity;
        }
        else
        {
            backpack.Unpack(item);
            Destroy(item.gameObject);
        }
    }
}
