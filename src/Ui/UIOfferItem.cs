/*
 * Fills one offer card, either from a game item or from an in-app pack, and reports taps back to
 * the window with the card's slot id. Both fill methods start a coroutine that waits for the end
 * of the frame and writes the name, texture and price. It then shows at most one of three stat
 * panels: weapon stats, helm and armour stats, or an effect description. After another
 * end-of-frame wait each coroutine asks Unity to unload assets that are no longer referenced,
 * which can free the texture the card just replaced.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Ui
{
    public class UIOfferItem : MonoBehaviour
    {
        /// <summary>
        /// Id handed to the window on tap; SetSlot stores it and OnTap passes it on unchanged.
        /// </summary>
        [SerializeField]
        private string slot;
        /// <summary>
        /// Receives the tap reports; OnTap calls it without a null check, so it must be assigned.
        /// </summary>
        [SerializeField]
        private UIOfferWindow window;
        [SerializeField]
        private UILabel nameLabel;
        [SerializeField]
        private UITexture texture;
        [SerializeField]
        private UILabel offerDescription;
        /// <summary>
        /// Optional; both fill coroutines skip the price when this label is unassigned.
        /// </summary>
        [SerializeField]
        private UILabel newPriceLabel;
        [Header("Weapon")]
        [SerializeField]
        private GameObject weaponContainer;
        [SerializeField]
        private UILabel weaponRangeLabel;
        [SerializeField]
        private UILabel weaponDamageLabel;
        [SerializeField]
        private UILabel weaponSpeedLabel;
        [SerializeField]
        private UILabel weaponDefenseLabel;
        [SerializeField]
        private UILabel weaponCriticalLabel;
        [SerializeField]
        private UILabel weaponDurabilityLabel;

        [SerializeField]
        [Header("Helm and Armor")]
        private GameObject helmAndArmorContainer;
        [SerializeField]
        private UILabel helmAndArmorProtectionLabel;
        [SerializeField]
        private UILabel helmAndArmorEncumbranceLabel;
        [SerializeField]
        private UILabel helmAndArmorDeflectionLabel;
        [SerializeField]
        private UILabel helmAndArmorDurabilityLabel;

        [SerializeField]
        [Header("General")]
        private GameObject generalContainer;
        [SerializeField]
        private UILabel generalEffectDescriptionLabel;
        [Header("General")]
        [SerializeField]
        private UISprite takeALookButton;

        /// <summary>
        /// These scale raw item stats into the numbers shown on the card, as UIOfferShowcaseItem
        /// does.
        /// </summary>
        private const int RANGER_MULTIPLIER = 4;
        private const int DAMEGE_MULTIPLIER = 5;
        private const int SPEED_MULTIPLIER = 5;
        private const int DEFENSE_MULTIPLIER = 5;
        private const int CRITICAL_MULTIPLIER = 3;
        private const int PROTECTION_MULTIPLIER = 100;
        private const int PROTECTION_SUBSTRACTION = 1;
        /// <summary>
        /// Used below as a negative divisor, so an Arg1 under 1 gives a positive figure: every 0.05
        /// below 1 adds one point.
        /// </summary>
        private const float ENCUMBRANCE_DIVIDER = 0.05f;
        private const int ENCUMBRANCE_SUBSTRACTION = 1;
        private const int DEFLECTION_DIVISOR = 2;

        public void SetSlot(string itemId)
        {
            slot = itemId;
        }

        /// <summary>
        /// Goes through the window's OnOfferItemTapped to its outside listener; with no listener
        /// attached, only the log line has an effect.
        /// </summary>
        public void OnTap()
        {
            window.OnOfferItemTapped(slot);
            Debug.Log("Item");
        }

        /// <summary>
        /// The card changes at the next frame end, not on return, and Unity starts no coroutine on
        /// an inactive GameObject, so the card must be active.
        /// </summary>
        public void UpdateSlot(Item item, string price)
        {
            StartCoroutine(CoroutineUpdateSlot(item, price));
        }

        private IEnumerator CoroutineUpdateSlot(Item item, string price)
        {
            yield return new WaitForEndOfFrame();
            if (item != null)
            {
                nameLabel.text = item.ItemData.Name;
                texture.mainTexture = ItemsManager.GetItemResourcesTexture(item);
                if (newPriceLabel != null)
                {
                    newPriceLabel.text = price;
                }
                // Every branch sets all three containers, so no panel left over from an earlier
                // item stays visible.
                switch (item.ItemData.Type)
                {
                    case ItemData.TypeEnum.Weapon:
                        weaponContainer.SetActive(true);
                        helmAndArmorContainer.SetActive(false);
                        generalContainer.SetActive(false);

                        // Range is square-rooted before scaling, so it grows slowly: 10 gives
                        // floor(3.162 * 4) = 12, and 16 gives 16. Damage and defense round down
                        // while speed and critical round up, so a scaled 5.5 shows as 5 for damage
                        // but 6 for speed.
                        float range = Mathf.Floor(Mathf.Sqrt(item.WeaponData.Range) * RANGER_MULTIPLIER);
                        float damage = Mathf.Floor(item.WeaponData.Damage * DAMEGE_MULTIPLIER);
                        float speed = Mathf.Ceil(item.WeaponData.Speed * SPEED_MULTIPLIER);
                        float defense = Mathf.Floor(item.WeaponData.Defense * DEFENSE_MULTIPLIER);
                        float critical = Mathf.Ceil(item.WeaponData.Critical * CRITICAL_MULTIPLIER);

                        weaponRangeLabel.text = range.ToString();
                        weaponDamageLabel.text = damage.ToString();
                        weaponSpeedLabel.text = speed.ToString();
                        weaponDefenseLabel.text = defense.ToString();
                        weaponCriticalLabel.text = critical.ToString();

                        // The durability label shows only for items with attrition.
                        weaponDurabilityLabel.gameObject.SetActive(item.ItemData.HasAttrition);
                        if (item.ItemData.HasAttrition)
                        {
                            weaponDurabilityLabel.text = item.AttritionData.Durability.ToString();
                        }
                        break;
                    case ItemData.TypeEnum.Armor:
                    case ItemData.TypeEnum.Helm:
                        // Only helms and armour with the "Armor" effect show the stats. Any
                        // other helm or armour hides all three containers.
                        if (item.ItemData.HasEffect && item.EffectData.EffectId == "Armor")
                        {
                            helmAndArmorContainer.SetActive(true);
                            weaponContainer.SetActive(false);
                            generalContainer.SetActive(false);

                            // The args are strings with dot decimals, whatever the device's culture,
                            // and float.Parse throws on non-numeric text, which ends the coroutine
                            // before the unload. Arg0 "1.25" gives (1.25 - 1) * 100 = 25.
                            float protection = Mathf.CeilToInt(
                                (float.Parse(item.EffectData.Arg0, CultureInfo.InvariantCulture) - PROTECTION_SUBSTRACTION) * PROTECTION_MULTIPLIER);
                            // The only one of the three left unrounded, so its label can show
                            // fractions: Arg1 "0.9" gives (0.9 - 1) / -0.05, about 2.
                            float encumbrance =
                                (float.Parse(item.EffectData.Arg1, CultureInfo.InvariantCulture) - ENCUMBRANCE_SUBSTRACTION) /
                                -ENCUMBRANCE_DIVIDER;
                            // Arg2 "5" gives floor(5 / 2) = 2.
                            float deflection = Mathf.FloorToInt(float.Parse(item.EffectData.Arg2, CultureInfo.InvariantCulture) / DEFLECTION_DIVISOR);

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
                    // Items without an effect hide all three containers.
                    default:
                        //Se o item possuir algum efeito especial que não seja o ARMOR_BONUS ou outro dos já verificados.
                        if (item.ItemData.HasEffect)
                        {
                            // Reached by any item that is not a weapon, helm or armour; with an
                            // effect, only its effect text is shown.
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
            else
            {
                // A null item clears the image and hides every panel, but the name and price
                // labels keep the previous item's text.
                texture.mainTexture = null;
                weaponContainer.SetActive(false);
                helmAndArmorContainer.SetActive(false);
                generalContainer.SetActive(false);
            }
            yield return new WaitForEndOfFrame();
            // Runs after a second frame end and frees assets that nothing references any more,
            // such as the texture this card dropped.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Fills the card for an in-app pack, whose texture is looked up by name rather than taken
        /// from an Item; it defers its work like UpdateSlot.
        /// </summary>
        public void UpdatePackSlot(string packName, string textureName, string description,
            string price, bool useTakeALook, bool bestDeal, bool topSeller,
            bool useMore, bool useOff, int percent)
        {
            StartCoroutine(CoroutineUpdatePackSlot(packName, textureName, description, price,
                useTakeALook, bestDeal, topSeller,
                useMore, useOff, percent));
        }

        private IEnumerator CoroutineUpdatePackSlot(string packName, string textureName, string description,
            string price, bool useTakeALook, bool bestDeal, bool topSeller,
            bool useMore, bool useOff, int percent)
        {
            yield return new WaitForEndOfFrame();
            nameLabel.text = packName;
            texture.mainTexture = ItemsManager.GetInAppTexture(textureName);
            if (newPriceLabel != null)
            {
                newPriceLabel.text = price;
            }
            offerDescription.text = description;
            // Packs carry no stats, so all three panels are hidden; unlike UpdateSlot, this path
            // also writes offerDescription.
            generalContainer.SetActive(false);
            weaponContainer.SetActive(false);
            helmAndArmorContainer.SetActive(false);
            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();
        }
    }
}
