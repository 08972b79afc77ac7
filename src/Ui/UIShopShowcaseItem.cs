using UnityEngine;
using System.Collections;
using System.Globalization;
using Ui;

/*!
 * Script que controla o showcase de ItemInstance do shop, ele exibe a arma/roupa que esta selecionada.
 */
namespace Ui
{
    public class UIShopShowcaseItem : MonoBehaviour
    {
        /* \brief     Indice deste showcase. */
        [SerializeField]
        private int slot;
        /* \brief     Referencia a Janela do Shop. */
        [SerializeField]
        private UIShopWindow window;
        /* \brief     Label do nome do ItemInstance. */
        [SerializeField]
        private UILabel nameLabel;
        /* \brief     Referencia ao UITexture de ItemInstance. */
        [SerializeField]
        private UITexture texture;
        /* \brief     Referencia ao UISprite da frame do ItemInstance. */
        [SerializeField]
        private UISprite frameSprite;
        /* \brief     Label do preco do ItemInstance no shop. */
        [SerializeField]
        private UILabel priceLabel;
        /* \brief     GameObject do container que guarda os menus de estatisticas de arma do ItemInstance. */
        [SerializeField]
        [Header("Weapon")]
        private GameObject weaponContainer;
        /* \brief     Referencia ao valor do alcance dea rma. */
        [SerializeField]
        private UILabel weaponRangeLabel;
        /* \brief     Referencia ao valor do DANO de arma. */
        [SerializeField]
        private UILabel weaponDamageLabel;
        /* \brief     Referencia ao valor da velocidade da arma. */
        [SerializeField]
        private UILabel weaponSpeedLabel;
        /* \brief     Referencia ao valor da defesa da arma. */
        [SerializeField]
        private UILabel weaponDefenseLabel;
        /* \brief     Referencia ao valor do critico da arma. */
        [SerializeField]
        private UILabel weaponCriticalLabel;
        /* \brief     Referencia ao valor da durabilidade da arma. */
        [SerializeField]
        private UILabel weaponDurabilityLabel;
        /* \brief     GameObject do container que guarda os menus de estatisticas de helm e armor do ItemInstance. */
        [SerializeField]
        [Header("Helm and Armor")]
        private GameObject helmAndArmorContainer;
        /* \brief     Referencia ao valor de protection do helm/armor. */
        [SerializeField]
        private UILabel helmAndArmorProtectionLabel;
        /* \brief     Referencia ao valor de encumbrance do helm/armor. */
        [SerializeField]
        private UILabel helmAndArmorEncumbranceLabel;
        /* \brief     Referencia ao valor de Deflection do helm/armor. */
        [SerializeField]
        private UILabel helmAndArmorDeflectionLabel;
        /* \brief     Referencia ao valor de durabilidade do helm/armor. */
        [SerializeField]
        private UILabel helmAndArmorDurabilityLabel;
        /* \brief     GameObject do container que guarda os menus de informacoes de outros ItemInstances do ItemInstance. */
        [SerializeField]
        [Header("General")]
        private GameObject generalContainer;
        /* \brief     Descricao de efeito de outros ItemInstances. */
        [SerializeField]
        private UILabel generalEffectDescriptionLabel;

        /* \brief     Coloca o valor do indice deste slot. */
        public void SetSlot(int indexSlot)
        {
            slot = indexSlot;
        }

        /* \brief     Metodo usado quando o ItemInstance e selecionado. */
        public void OnTap()
        {
            window.OnShowcaseItemTaped(slot);
        }

        /* \brief     Preenche o showcase com as informacoes do ItemInstance passado. */
        public void UpdateSlot(Item item, int price)
        {
            StartCoroutine(CoroutineUpdateSlot(item, price));
        }

        /* \brief     Preenche o showcase com as informacoes do ItemInstance passado em uma coroutine. */
        private IEnumerator CoroutineUpdateSlot(Item item, int price)
        {
            // Filling waits until the end of the current frame, so UpdateSlot returns before any
            // label changes.
            yield return new WaitForEndOfFrame();

            if (item != null)
            {
                //textura
                nameLabel.text = item.ItemData.Name;
                // The previous texture is replaced here; the unload at the end of the coroutine
                // can then free it if nothing else uses it.
                texture.mainTexture = ItemsManager.GetItemResourcesTexture(item);
                
                //frame da qualidade do ItemInstance
                
                frameSprite.gameObject.SetActive(true);
                frameSprite.spriteName = PlayerSheetManager.GetItemQualityFrameSpriteName(item.ItemData.Quality);

                //preco 
                if (priceLabel != null)
                {
                    // Prints with group separators, for example 12345 as "12,345" in an English
                    // culture. Zero still prints "0" because of the final 0 placeholder.
                    priceLabel.text = price.ToString("#,###0");
                }


                //menus de propriedades

                //qual menu de propriedades, arma, armadura e outros
                switch (item.ItemData.Type)
                {
                    //menu arma
                    case ItemData.TypeEnum.Weapon:
                        //troca de menus de propriedades pra arma
                        weaponContainer.SetActive(true);
                        // Only one stats container is shown at a time, so the other two are
                        // hidden.
                        helmAndArmorContainer.SetActive(false);
                        generalContainer.SetActive(false);
                    
                        //calculos pra passar os dados do ItemInstance nos valores para serem exibidos nos labels
                        float weaponRange = Mathf.Floor(Mathf.Sqrt(item.WeaponData.Range) * 4);
                        // Worked numbers: Range 16 gives floor(sqrt(16) * 4) = 16, and Damage 1.3
                        // gives floor(6.5) = 6.
                        float weaponDamage = Mathf.Floor(item.WeaponData.Damage * 5);
                        float weaponSpeed = Mathf.Ceil(item.WeaponData.Speed * 5);
                        float weaponDefense = Mathf.Floor(item.WeaponData.Defense * 5);
                        // Speed and Critical round up, unlike the others. For example, Critical
                        // 2.1 gives ceil(6.3) = 7.
                        float weaponCritical = Mathf.Ceil(item.WeaponData.Critical * 3);

                        weaponRangeLabel.text = weaponRange.ToString();
                        weaponDamageLabel.text = weaponDamage.ToString();
                        weaponSpeedLabel.text = weaponSpeed.ToString();
                        weaponDefenseLabel.text = weaponDefense.ToString();
                        weaponCriticalLabel.text = weaponCritical.ToString();

                        //label de durabilidade
                        // It shows only for items with attrition.
                        weaponDurabilityLabel.gameObject.SetActive(item.ItemData.HasAttrition);
                        if (item.ItemData.HasAttrition)
                        {
                            weaponDurabilityLabel.text = item.AttritionData.Durability.ToString(); 
                        }


                        break;

                    //menus de armaduras
                    case ItemData.TypeEnum.Armor:
                    // Helms and armor share one panel. When the effect is not "Armor", all
                    // containers are hidden.
                    case ItemData.TypeEnum.Helm:
                        //todos menos esse serem invisivel
                        if (item.ItemData.HasEffect && item.EffectData.EffectId == "Armor")
                        {
                            //troca de menus de propriedades pra armadura
                            helmAndArmorContainer.SetActive(true);
                            weaponContainer.SetActive(false);
                            generalContainer.SetActive(false);

                            //calculos pra passar os dados do ItemInstance nos valores para serem exibidos nos labels
                            float protection = Mathf.CeilToInt((float.Parse(item.EffectData.Arg0, CultureInfo.InvariantCulture) - 1) * 100);
                            // For example, Arg1 "0.9" gives (-0.1) / -0.05 = 2. This is not
                            // rounded, so float error can show extra digits.
                            float encumbrance = (float.Parse(item.EffectData.Arg1, CultureInfo.InvariantCulture) - 1) / -0.05f;
                            // For example, Arg2 "7" gives floor(3.5) = 3.
                            float deflection = Mathf.FloorToInt(float.Parse(item.EffectData.Arg2, CultureInfo.InvariantCulture) / 2);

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
                    //menu item
                    default:
                    
                        //desligado por default, vai ser ligado pelo efeito
                        //menu de propriedades para outros ItemInstances
                        weaponContainer.SetActive(false);
                        helmAndArmorContainer.SetActive(false);

                        //liga quando o menu de efeitos
                        if (item.ItemData.HasEffect)
                        {
                            // For non-weapon, non-armor items, the general panel appears only when
                            // there is an effect to describe.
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
                //se nao tem item, desabilitar todos menus de propriedades e de conteiners
                frameSprite.gameObject.SetActive(false);
                // With no item, the name, texture and price keep their old values; only the frame
                // and stats panels are hidden.
                weaponContainer.SetActive(false);
                helmAndArmorContainer.SetActive(false);
                generalContainer.SetActive(false);
            }

            // Waits one more frame so the replaced texture is no longer referenced before
            // unloading.
            yield return new WaitForEndOfFrame();

            // Frees assets no longer referenced by anything, such as the texture swapped out
            // above.
            Resources.UnloadUnusedAssets();
        }
    
    }
}
