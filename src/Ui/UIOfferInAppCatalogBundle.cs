using System.Collections;
using UnityEngine;

namespace Ui
{
    /// <summary>
    /// The bundle entry of the offer window's catalog: its picture loaded by name, highlighted while
    /// the bundle is selected; a tap selects the bundle again.
    /// </summary>
    public class UIOfferInAppCatalogBundle : MonoBehaviour
    {
        [SerializeField] private UIOfferWindow window;
        [SerializeField] private UITexture sprite;

        [SerializeField] private GameObject currentItemSprite;

        public void OnTap()
        {
            window.OnInAppCatalogBundleClick();
        }

        public void UpdateBundleSlot(string textureName, bool isCurrentItem)
        {
            StartCoroutine(CoroutineBundleUpdateSlot(textureName, isCurrentItem));
        }

        private IEnumerator CoroutineBundleUpdateSlot(string textureName, bool isCurrentItem)
        {
            yield return new WaitForEndOfFrame();

            currentItemSprite.SetActive(isCurrentItem);
            sprite.mainTexture = ItemsManager.GetInAppTexture(textureName);
        }
    }
}
