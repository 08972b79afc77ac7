using UnityEngine;

namespace Ui
{
    /// <summary>
    /// The bundle entry of the offer window's catalog: the shop's bundle slot, whose tap selects the
    /// bundle of the offer window instead.
    /// </summary>
    public class UIOfferInAppCatalogBundle : UIShopInAppCatalogBundle
    {
        [SerializeField] private UIOfferWindow offerWindow;

        public new void OnTap()
        {
            offerWindow.OnInAppCatalogBundleClick();
        }
    }
}
