/*
 * A bundle tile in the in-app catalog; a tap goes to the shop window, and an update swaps in a
 * texture fetched by name.
 */
using System.Collections;
using UnityEngine;

namespace Ui
{
    public class UIShopInAppCatalogBundle : MonoBehaviour
    {
        #region Serialized Fields
        [SerializeField] private UIShopWindow window;
        [SerializeField] private UITexture sprite;

        [SerializeField] private GameObject currentItemSprite;
        #endregion
        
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
            // StartCoroutine needs this GameObject to be active; the redraw then lands at the end
            // of the frame.
            yield return new WaitForEndOfFrame();

            currentItemSprite.SetActive(isCurrentItem);

            var texture = ItemsManager.GetInAppTexture(textureName);
            sprite.mainTexture = texture;
            
            // After one more frame, Resources.UnloadUnusedAssets can free the texture replaced
            // here if nothing else still references it.
            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();
        }

    }
}
