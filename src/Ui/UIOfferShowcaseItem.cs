/*
 * Fills one showcase card with an item's name, texture, quality frame, price and stats, and
 * reports taps to the window by an integer slot index. UpdateSlot starts a coroutine that waits
 * for the end of the frame, writes the card and picks at most one of the weapon, helm-and-armour
 * and effect panels. After another frame end it unloads unreferenced assets. The stat formulas and
 * constants match UIOfferItem's, so an item shows the same figures on both kinds of card.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using Ui;
using System.Collections.Generic;

namespace Ui
{
    public class UIOfferShowcaseItem : MonoBehaviour
    {
        /// <summary>
        /// Index that SetSlot stores and OnTap sends to the window.
        /// </summary>
        [SerializeField]
        private int slot;
        [SerializeField]
        private UIOfferWindow window;
        [SerializeField]
        private UILabel nameLabel;
        [SerializeField]
        private UITexture texture;
        [SerializeField]
        private UISprite frameSprite;
        /// <summary>
        /// Optional; the price is left untouched when this label is unassigned.
        /// </summary>
        [SerializeField]
        private UILabel priceLabel;
        [SerializeField]
        [Header("Weapon")]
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

        /// <summary>
        /// Same scaling as UIOfferItem.
        /// </summary>
        private const int RANGER_MULTIPLIER = 4;
        private const int DAMEGE_MULTIPLIER = 5;
        private const int SPEED_MULTIPLIER = 5;
        private const int DEFENSE_MULTIPLIER = 5;
        private const int CRITICAL_MULTIPLIER = 3;

        private const int PROTECTION_MULTIPLIER = 100;
        private const int PROTECTION_SUBSTRACTION = 1;
        private const float ENCUMBRANCE_DIVIDER = 0.05f;
        private const int ENCUMBRANCE_SUBSTRACTION = 1;
        private const int DEFLECTION_DIVISOR = 2;

        public void SetSlot(int indexSlot)
        {
            slot = indexSlot;
        }

        /// <summary>
        /// Reports this card's slot index to the window's OnShowcaseItemTaped.
        /// </summary>
        public void OnTap()
        {
            window.OnShowcaseItemTaped(slot);
        }

        /// <summary>
        /// Takes the price as an integer and formats it here, whereas UIOfferItem receives text
        /// that is already formatted.
        /// </summary>
        public void UpdateSlot(Item item, int price)
        {
            // Runs at the next frame end; Unity starts no coroutine on an inactive GameObject.
            StartCoroutine(CoroutineUpdateSlot(item, price));
        }

        private IEnumerator CoroutineUpdateSlot(Item item, int price)
        {           
            yield return new WaitForEndOfFrame();
            if (item != null)
            {
                nameLabel.text = item.ItemData.Name;
                texture.mainTexture = ItemsManager.GetItemResourcesTexture(item);
                frameSprite.gameObject.SetActive(true);
                // The frame is chosen from the item's quality and switched back on above, because
                // a previous null item hides it.
                frameSprite.spriteName = PlayerSheetManager.GetItemQualityFrameSpriteName(item.ItemData.Quality);
                if (priceLabel != null)
                {                    
                    // "#,###0" groups thousands with the current culture's separator and still
                    // prints 0 for zero: 12500 shows as "12,500" under an English culture, and 999
                    // as "999".
                    priceLabel.text = price.ToString("#,###0");                    
                }                                
                switch (item.ItemData.Type)
                {
                    case ItemData.TypeEnum.Weapon:
                        weaponContainer.SetActive(true);
                        helmAndArmorContainer.SetActive(false);
                        generalContainer.SetActive(false);

                        // A range of 16 gives sqrt 4, times 4, which is 16. Speed and critical
                        // round up; range, damage and defense round down.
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
                        // A helm or armour without the "Armor" effect hides all containers.
                        if (item.ItemData.HasEffect && item.EffectData.EffectId == "Armor")
                        {
                            helmAndArmorContainer.SetActive(true);
                            weaponContainer.SetActive(false);
                            generalContainer.SetActive(false);

                            // Arg0 "1.25" gives 0.25 * 100 = 25. The args use dot decimals, whatever
                            // the device's culture. float.Parse throws on non-numeric text, which
                            // ends the coroutine before the unload.
                            float protection = Mathf.CeilToInt(
                                (float.Parse(item.EffectData.Arg0, CultureInfo.InvariantCulture) - PROTECTION_SUBSTRACTION) * PROTECTION_MULTIPLIER);
                            // Not rounded, unlike protection and deflection: Arg1 "0.8" gives (0.8
                            // - 1) / -0.05, about 4, so the label may show float digits.
                            float encumbrance = 
                                (float.Parse(item.EffectData.Arg1, CultureInfo.InvariantCulture) - ENCUMBRANCE_SUBSTRACTION ) / 
                                -ENCUMBRANCE_DIVIDER;
                            // Arg2 "7" gives floor(7 / 2) = 3.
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

                    // Other item types lose the weapon and helm panels first; only the effect
                    // panel depends on HasEffect.
                    default:
                        weaponContainer.SetActive(false);
                        helmAndArmorContainer.SetActive(false);

                        //Se o item possuir algum efeito especial que não seja o ARMOR_BONUS ou outro dos já verificados.
                        if (item.ItemData.HasEffect)
                        {
                            generalContainer.SetActive(true);
                            generalEffectDescriptionLabel.text = item.EffectData.EffectDescription;
                        }
                        else
                        {
                            generalContainer.SetActive(false);
                        }
                        break;
                }
            }
            else
            {
                // A null item hides the quality frame and all panels; the name, texture and price
                // keep whatever the last item set.
                frameSprite.gameObject.SetActive(false);
                weaponContainer.SetActive(false);
                helmAndArmorContainer.SetActive(false);
                generalContainer.SetActive(false);
            }
            yield return new WaitForEndOfFrame();
            // After another frame end, frees assets nothing references any more, which can include
            // this card's previous texture.
            Resources.UnloadUnusedAssets();
        }
    }
}
