using UnityEngine;
using Ui;

/// <summary>
/// The vendors of the hub, reached from the HUD's vendor buttons: the merchant, the cook, the
/// priest and the in-app vendor open the shop, the smith the upgrade window; the world map button
/// loads the world map.
/// </summary>
public class VendorsManager : MonoBehaviour
{
    /// <summary>
    /// What a vendor's level asks of the player, as the upgrade window shows it: mon (Price), koku
    /// and a number of upgrade items, with the vendor's title and words.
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
    }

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

    private void ShowUpgradeWindow()
    {
        UIManager.Instance.ShowWindow(UIEnumIdentifier.UIShopUpgradeWindow);
    }
}
