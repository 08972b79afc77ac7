using Store;
using UnityEngine;
using Ui;

/// <summary>
/// Single scene instance that opens the offer window when the player taps the HUD's offer popup
/// button, with the offer of the moment: a bundle of items sold through the store.
/// </summary>
public class OfferManager : MonoBehaviour
{
    [Header("Offer")]
    [SerializeField]
    private string productId;
    [SerializeField]
    private string productName;
    [SerializeField]
    private string textureName;
    [SerializeField]
    private string flavor;
    [SerializeField]
    private string description;
    [SerializeField]
    private string price;
    [SerializeField]
    private Item[] items;

    public static OfferManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static OfferManager instance;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[OfferManager] " + "OfferManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it, so a duplicate being
    /// destroyed does not unset the real one.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Opens the offer window through the UIManager. When no scene registers that window, the
    /// UIManager logs an error and nothing opens.
    /// </summary>
    public void ShowOfferWindow()
    {
        if (UIManager.Instance != null)
        {
            var offerWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIOfferWindow) as UIOfferWindow;
            if (offerWindow != null)
            {
                PopulateOfferWindow(offerWindow);
            }
        }
        else
        {
            Debug.LogError("[OfferManager] There is no UIManager to show the offer window.", this);
        }
    }

    /// <summary>
    /// The window keeps the bundle's items and destroys them when the next bundle replaces them, so
    /// it is handed copies. A tap on the offer's card asks the store for it.
    /// </summary>
    private void PopulateOfferWindow(UIOfferWindow offerWindow)
    {
        var bundleItems = new Item[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            bundleItems[i] = Instantiate(items[i], transform);
        }
        offerWindow.PopulateOfferItem(productName, textureName, flavor, description, price, true, bundleItems);

        UIOfferItem offerCard = offerWindow.OfferItemSlot[0];
        offerCard.SetSlot(productId);
        offerCard.UpdatePackSlot(productName, textureName, description, price, false, false, false, false, false, 0);
        offerWindow.OnOutsideOfferItemClick = PurchaseOffer;
    }

    private void PurchaseOffer(string offerProductId)
    {
        if (StoreBilling.Purchase(offerProductId))
        {
            foreach (Item item in items)
            {
                PlayerComponent.Instance.Backpack.Pack(Instantiate(item));
            }
            Debug.Log("[OfferManager] " + productName + " purchased.");
        }
        else
        {
            Debug.Log("[OfferManager] The store did not confirm the purchase of " + productName + ".");
        }
    }
}
