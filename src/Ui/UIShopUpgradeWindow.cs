using UnityEngine;
using Ui;
using System;

namespace Ui
{
    /*!
    * Script que controla a janela de upgrade de itens do shop.
    */ 
    public class UIShopUpgradeWindow : UIBaseWindow
    {
        /* \brief     Label do titulo do vendedor. */
        [SerializeField]
        private UILabel vendorTitle;
        /* \brief     Label de dialogo. */
        [SerializeField]
        private UILabel upgradeDialog;
        /* \brief     Imagem da vendedora. */
        [SerializeField]
        private UISprite vendorButton;
        /* \brief     Label do level do vendedor. */
        [SerializeField]
        private UILabel vendorLevelLabel;
        /* \brief     Botao de confirmar upgrade. */
        [SerializeField]
        private UIButton yesButton;
        /* \brief     Label do Botao de confirmar upgrade. */
        [SerializeField]
        private UILabel yesButtonLabel;
        /* \brief     Cor do botao desabilitado. */
        [SerializeField]
        private Color yesButtonDisableColor;
        /* \brief     Imagens dos items refentes a cada vendedor e seu upgrade 
         * Position 0: Head.
         * Position 1 e 2: Shoulder.
         * Position 3: Body.
         * Position 4: Legs.
         * Position 5: Hands.
         * Position 6: Feet.
         */
        [SerializeField]
        private UISprite[] items;
        /* \brief     Quantidade de mon necessaria. */
        [SerializeField]
        [Header("Mon")]
        private UILabel monQuantity;
        /* \brief     Indica se o jogador tem mon suficiente. */
        [SerializeField]
        private GameObject monCheck;
        /* \brief     Quantidade de koku necessaria. */
        [SerializeField]
        [Header("Koku")]
        private UILabel kokuQuantity;
        /* \brief     Indica se o jogador tem koku suficiente. */
        [SerializeField]
        private GameObject kokuCheck;
        /* \brief     Quantidade de item necessaria. */
        [SerializeField]
        [Header("Item")]
        private UILabel scrollQuantity;
        /* \brief     Nome do item necessario. */
        [SerializeField]
        private UILabel scrollName;
        /* \brief     Indica se o jogador tem item suficiente. */
        [SerializeField]
        private GameObject scrollCheck; 
    

        /* \brief     referencia ao sprite do botao yes. */
        private UISprite yesButtonSprite;
        /* \brief     Cor do botao de yes. */
        private Color yesButtonEnableColor;
        /* \brief     Cor do texto do botao de yes. */
        private Color yesButtonLabelEnableColor;

        /* \brief     Funcao de evento de delegado de botao de yes. */
        public Action OnOutsideYesButtonClick;
        /* \brief     Funcao de evento de delegado de tentar fazer upgrade do item. */
        public Action<int> OnOutsideItemClick;

        /* \brief     Inicializa a janela, desativando o botao de yes. */
        public override void Initialize()
        {
            // Initialize must run before EnableYesButton or DisableYesButton, since both use this
            // sprite and these colours.
            yesButtonSprite = yesButton.GetComponent<UISprite>();
            // Captures the colours set in the prefab so EnableYesButton can restore them after a
            // disable.
            yesButtonEnableColor = yesButtonSprite.color;
            yesButtonLabelEnableColor = yesButtonLabel.color;

            // Hiding takes three steps: input off, then fully transparent, then deactivated. Close
            // repeats the same order.
            DisableInteraction();
            Panel.alpha = 0;
            Deactivate();
        }

        /* \brief     Mostra a janela, habilitando todos elementos. */
        public override void Show()
        {
            // Show reverses Close: activate first, then make visible, then accept input.
            Activate();
            Panel.alpha = 1;
   
            EnableInteraction();
        }

        /* \brief     Fecha a janela, desabilitando todos elementos. */
        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0;
            Deactivate();
        }
    
        /* \brief     Configura vendedora e as propriedos, levels, etc da janela. */
        public void ConfigureWindow(VendorsManager.VendorLevelData vendorLevelData, string vendorButtonSpriteName, int vendorLevel, 
            string vendorUpgradeItemName, bool hasMonQuantity, bool hasKokuQuantity, bool hasUpgradeItemQuantity)
        {
            vendorTitle.text = vendorLevelData.Title;
            vendorButton.spriteName = vendorButtonSpriteName;
            vendorLevelLabel.text = (vendorLevel).ToString();

            upgradeDialog.text = vendorLevelData.Dialog;

            // The level data gives the three costs shown: mon (Price), koku and the number of
            // upgrade items.
            monQuantity.text = vendorLevelData.Price.ToString();
            kokuQuantity.text = vendorLevelData.Koku.ToString();
            scrollQuantity.text = vendorLevelData.Item.ToString();
            scrollName.text = vendorUpgradeItemName;

            // Check marks only mirror the flags given by the caller; nothing here compares
            // amounts.
            monCheck.SetActive(hasMonQuantity);
            kokuCheck.SetActive(hasKokuQuantity);
            scrollCheck.SetActive(hasUpgradeItemQuantity);
        }

        /* \brief     Atualiza os items na janela de upgrade. */
        public void SetItems(Item[] newItems)
        {
            // newItems must have at least as many entries as the items array, in the same slot
            // order, or indexing throws.
            for (int i = 0; i < items.Length; i++)
            {
                // The atlas is chosen before the sprite name so the name is looked up in an atlas
                // that contains it.
                items[i].atlas = NguiUtils.FindAtlasThatContainsSprite(newItems[i].ItemData.SpriteIconName, UIManager.Instance.ItemAtlas);

                items[i].spriteName = newItems[i].ItemData.SpriteIconName;
            }
        }

        /* \brief     Desabilita o botao de yes. */
        public void DisableYesButton()
        {
            // Switches the button component off and greys it out by hand, using the colour set in
            // the inspector for both sprite and label.
            yesButton.enabled = false;
            yesButtonSprite.color = yesButtonDisableColor;
            yesButtonLabel.color = yesButtonDisableColor;
        }

        /* \brief     Habilita o botao de yes. */
        public void EnableYesButton()
        {
            // Restores the colours captured in Initialize.
            yesButton.enabled = true;
            yesButtonSprite.color = yesButtonEnableColor;
            yesButtonLabel.color = yesButtonLabelEnableColor;        
        }

        /* \brief     Envia o evento delegado quando o botao de yes e pressionado. */
        public void OnYesButtonClick()
        {
            // With no subscriber the click does nothing.
            if (OnOutsideYesButtonClick != null)
            {
                OnOutsideYesButtonClick();
            }
        }

        /* \brief     Envia o evento delegado quando o item tentando fazer upgrade e selecionado. */
        public void OnItemClick(int itemIndex)
        {
            // Forwards the slot index from UIShopUpgradeItem. With no subscriber the click does
            // nothing.
            if (OnOutsideItemClick != null)
            {
                OnOutsideItemClick(itemIndex);
            }
        }
    }
}
