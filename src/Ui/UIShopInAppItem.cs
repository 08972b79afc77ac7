/*
 * Fills one in-app shop card either with an item's stats or with a pack's offer, and reports taps
 * to the shop window with a string id set by SetSlot. UpdateSlot and UpdatePackSlot each run a
 * coroutine that waits for the end of the frame, writes labels and a texture, waits one more frame
 * and then calls Resources.UnloadUnusedAssets so a texture no longer referenced can be freed. For
 * items, the item type picks which of three stats containers is shown (weapon, helm and armor, or
 * general effect), and raw data is scaled by the constants before display. Packs set badges and a
 * percent label and hide all three stats containers.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Ui
{
    public class UIShopInAppItem : MonoBehaviour
    {

        #region Serialized Fields

        /// <summary>
        /// Holds an item id string rather than a numeric index, and it is passed unchanged to
        /// OnInAppItemTaped.
        /// </summary>
        [SerializeField] private string slot;
        [SerializeField] private UIShopWindow window;

        [SerializeField] private UILabel nameLabel;
        [SerializeField] private UITexture texture;
        [SerializeField] private UILabel inAppDescription;

        [SerializeField] private UILabel priceLabel;

        [SerializeField] private GameObject bestDealContainer;
        [SerializeField] private GameObject topSellerConatiner;
        [SerializeField] private GameObject takeALookContainer;

        [SerializeField] private GameObject percentConatiner;
        [SerializeField] private UILabel percentLabel;

        [Header("Weapon")]
        [SerializeField] private GameObject weaponContainer;
        [SerializeField] private UILabel weaponRangeLabel;
        [SerializeField] private UILabel weaponDamageLabel;
        [SerializeField] private UILabel weaponSpeedLabel;
        [SerializeField] private UILabel weaponDefenseLabel;
        [SerializeField] private UILabel weaponCriticalLabel;
        [SerializeField] private UILabel weaponDurabilityLabel;

        [Header("Helm and Armor")]
        [SerializeField] private GameObject helmAndArmorContainer;
        [SerializeField] private UILabel helmAndArmorProtectionLabel;
        [SerializeField] private UILabel helmAndArmorEncumbranceLabel;
        [SerializeField] private UILabel helmAndArmorDeflectionLabel;
        [SerializeField] private UILabel helmAndArmorDurabilityLabel;

        [Header("General")]
        [SerializeField] private GameObject generalContainer;
        [SerializeField] private UILabel generalEffectDescriptionLabel;

        #endregion Serialized Fields

        #region Private Constants

        /// <summary>
        /// Weapon display scales. Range is square-rooted before scaling: a range of 16 gives
        /// floor(4 * 4) = 16, and a range of 10 gives floor(3.162 * 4) = 12.
        /// </summary>
        private const int RANGER_MULTIPLIER = 4;
        private const int DAMEGE_MULTIPLIER = 5;
        private const int SPEED_MULTIPLIER = 5;
        private const int DEFENSE_MULTIPLIER = 5;
        private const int CRITICAL_MULTIPLIER = 3;

        /// <summary>
        /// Helm and armor scales applied to the three effect args; see the protection, encumbrance
        /// and deflection lines for worked values.
        /// </summary>
        private const int PROTECTION_MULTIPLIER = 100;
        private const int PROTECTION_SUBSTRACTION = 1;
        private const float ENCUMBRANCE_DIVIDER = 0.05f;
        private const int ENCUMBRANCE_SUBSTRACTION = 1;
        private const int DEFLECTION_DIVISOR = 2;

        #endregion Private Constants

        public void SetSlot(string itemId)
        {
            slot = itemId;
        }

        public void OnTap()
        {
            window.OnInAppItemTaped(slot);
        }

        public void UpdateSlot(Item item, string price)
        {
            StartCoroutine(CoroutineUpdateSlot(item, price));
        }

        /// <summary>
        /// An armor or helm without an "Armor" effect, or a general item with no effect, hides all
        /// three stats containers.
        /// </summary>
        private IEnumerator CoroutineUpdateSlot(Item item, string price)
        {
            yield return new WaitForEndOfFrame();

            if (item != null)
            {
                nameLabel.text = item.ItemData.Name;
                texture.mainTexture = ItemsManager.GetItemResourcesTexture(item);

                // The price label is optional on the prefab; without it the price is simply not
                // shown.
                if (priceLabel != null)
                {
                    priceLabel.text = price;
                }

                // Every branch sets all three stats containers, so none left over from an earlier
                // item stays visible.
                switch (item.ItemData.Type)
                {
                    case ItemData.TypeEnum.Weapon:
                    {
                        weaponContainer.SetActive(true);
                        helmAndArmorContainer.SetActive(false);
                        generalContainer.SetActive(false);

                        var range = Mathf.Floor(Mathf.Sqrt(item.WeaponData.Range) * RANGER_MULTIPLIER);
                        // Damage and defense round down, while speed and critical round up: a
                        // damage of 2.3 gives floor(11.5) = 11, and a critical of 0.5 gives
                        // ceil(1.5) = 2.
                        var damage = Mathf.Floor(item.WeaponData.Damage * DAMEGE_MULTIPLIER);
                        var speed = Mathf.Ceil(item.WeaponData.Speed * SPEED_MULTIPLIER);
                        var defense = Mathf.Floor(item.WeaponData.Defense * DEFENSE_MULTIPLIER);
                        var crit = Mathf.Ceil(item.WeaponData.Critical * CRITICAL_MULTIPLIER);

                        // Mathf.Floor and Mathf.Ceil return floats, but because the values are
                        // whole their text has no decimal part.
                        weaponRangeLabel.text = range.ToString();
                        weaponDamageLabel.text = damage.ToString();
                        weaponSpeedLabel.text = speed.ToString();
                        weaponDefenseLabel.text = defense.ToString();
                        weaponCriticalLabel.text = crit.ToString();

                        // The durability label shows only for items with attrition.
                        weaponDurabilityLabel.gameObject.SetActive(item.ItemData.HasAttrition);
                        if (item.ItemData.HasAttrition)
                        {
                            weaponDurabilityLabel.text = item.AttritionData.Durability.ToString();
                        }
                        break;
                    }
                    case ItemData.TypeEnum.Armor:
                    case ItemData.TypeEnum.Helm:
                    {
                        // Stats come only from an effect whose id is exactly "Armor"; protection,
                        // encumbrance and deflection are read from Arg0, Arg1 and Arg2.
                        if (item.ItemData.HasEffect && item.EffectData.EffectId == "Armor")
                        {
                            helmAndArmorContainer.SetActive(true);
                            weaponContainer.SetActive(false);
                            generalContainer.SetActive(false);

                            // The args use dot decimals, whatever the device's culture. Protection
                            // arg 1.25 gives (1.25 - 1) * 100 = 25.
                            var protection = Mathf.CeilToInt((float.Parse(item.EffectData.Arg0, CultureInfo.InvariantCulture) - PROTECTION_SUBSTRACTION) * PROTECTION_MULTIPLIER);
                            // Not rounded, so the label can show a fraction. An arg1 of 0.5 gives
                            // (0.5 - 1) / -0.05, about 10, and an arg1 of 1.1 gives -2.
                            var encumbrance = (float.Parse(item.EffectData.Arg1, CultureInfo.InvariantCulture) - ENCUMBRANCE_SUBSTRACTION) / -ENCUMBRANCE_DIVIDER;
                            // Rounds down after halving: an arg2 of 5 gives 2.
                            var deflection = Mathf.FloorToInt(float.Parse(item.EffectData.Arg2, CultureInfo.InvariantCulture) / DEFLECTION_DIVISOR);

                            helmAndArmorProtectionLabel.text = protection.ToString();
                            helmAndArmorEncumbranceLabel.text = encumbrance.ToString();
                            helmAndArmorDeflectionLabel.text = deflection.ToString();
                            helmAndArmorDurabilityLabel.text = item.AttritionData.Durability.ToString();
                        }
                        else
                        {
                            weaponContainer.SetActive(false);
                            helmAndArmorContainer.SetActive(false);
                            generalContainer.SetActive(false);
                        }
                        break;
                    }
                    default:
                    {
                        // Any type other than weapon, armor or helm lands here, and only the
                        // effect's description is shown.
                        if (item.ItemData.HasEffect)
                        {
                            generalContainer.SetActive(true);
                            weaponContainer.SetActive(false);
                            helmAndArmorContainer.SetActive(false);

                            generalEffectDescriptionLabel.text = item.EffectData.EffectDescription;
                        }
                        else
                        {
                            weaponContainer.SetActive(false);
                            helmAndArmorContainer.SetActive(false);
                            generalContainer.SetActive(false);
                        }
                        break;
                    }
                }
            }
            else
            {
                // A null item clears the texture and hides every stats container.
                texture.mainTexture = null;
                weaponContainer.SetActive(false);
                helmAndArmorContainer.SetActive(false);
                generalContainer.SetActive(false);
            }

            // After the texture swap and one more frame, Resources.UnloadUnusedAssets frees assets
            // that nothing references, which can include the texture just replaced.
            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Each badge flag drives its own container, and the percent container shows only when
        /// useMore or useOff is true.
        /// </summary>
        public void UpdatePackSlot(string packName, string textureName, string description, string price, bool useTakeALook, bool bestDeal, bool topSeller, bool useMore, bool useOff, int percent)
        {
            StartCoroutine(CoroutineUpdatePackSlot(packName, textureName, description, price, useTakeALook, bestDeal, topSeller, useMore, useOff, percent));
        }

        private IEnumerator CoroutineUpdatePackSlot(string packName, string textureName, string description, string price, bool useTakeALook, bool bestDeal, bool topSeller, bool useMore, bool useOff, int percent)
        {
            yield return new WaitForEndOfFrame();

            nameLabel.text = packName;
            texture.mainTexture = ItemsManager.GetInAppTexture(textureName);

            if (priceLabel != null)
            {
                priceLabel.text = price;
            }

            takeALookContainer.SetActive(useTakeALook);
            bestDealContainer.SetActive(bestDeal);
            topSellerConatiner.SetActive(topSeller);
            percentConatiner.SetActive(useMore || useOff);

            if (useMore)
            {
                percentLabel.text = percent + "% more!";
            }

            // Checked after useMore, so when both flags are set the label ends with the off text:
            // a percent of 20 gives "20% off!".
            if (useOff)
            {
                percentLabel.text = percent + "% off!";
            }

            inAppDescription.text = description;

            // Packs never show item stats, so all three stats containers are hidden.
            generalContainer.SetActive(false);
            weaponContainer.SetActive(false);
            helmAndArmorContainer.SetActive(false);

            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();
        }
    }
}
