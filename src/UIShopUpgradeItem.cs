using UnityEngine;
using Ui;


/*!
 * Script que controla cada item controlavel do shop.
 */ 
public class UIShopUpgradeItem : MonoBehaviour 
    {
        /* \brief     Indice deste item no atlas. */
        [SerializeField]
        private int itemIndex;

        /* \brief     Referencia a janela do shop. */
        private Ui.UIShopUpgradeWindow uiWindowReference;

        /* \brief     Seta a referencia de janela do upgrade. */
        private void Awake()
        {
            // Assumes this object is a direct child of the upgrade window. Otherwise the reference
            // is null and a click throws.
            uiWindowReference = transform.parent.GetComponent<UIShopUpgradeWindow>();
        }

        /* \brief     Envia o evento quando o item e clicado. */
        public void OnItemClick()
        {
            // itemIndex is set in the inspector and forwarded unchanged to the window's listeners.
            uiWindowReference.OnItemClick(itemIndex);
        }
    }
