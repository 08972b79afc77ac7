using UnityEngine;

/*!
 * Script que controla o pop up de quantidade, do shop.
 */ 
public class UIShopQuantityPopUp : MonoBehaviour
{
    /* \brief     Referencia a janela do shop. */
    [SerializeField]
    private Ui.UIShopWindow uiShopWindow;
    /* \brief     Referencia a barra de progresso NGUI. */
    [SerializeField]
    private UISlider quantitySlider;
    /* \brief     Referencia ao botao de comprar. */
    [SerializeField]
    private UIButton buyButton;
    /* \brief     Label do botao de comprar. */
    [SerializeField]
    private UILabel buyButtonLabel;
    /* \brief     Label da quantidade atual do item. */
    [SerializeField]
    private UILabel currentQuantityLabel;
    /* \brief     Label que exibe quantidade maxima do item. */
    [SerializeField]
    private UILabel totalQuantityLabel;
    /* \brief     Label que exibe o total em mon. */
    [SerializeField]
    private UILabel totalPriceMonLabel;
    /* \brief     Cor de texto do botao. */
    [SerializeField]
    private Color buyButtonStartColor;

    /* \brief     Quantidade de items atual, estabelicido pelo jogador ao usar a slider. */
    private int currentQuantity;
    /* \brief     Valor maximo de cada item. */
    private int maxQuantity;
    /* \brief     Preco de cada item. */
    private int pricePerUnits;
    /* \brief     Dinheiro do comprador para verificar se ele tem dinheiro. */
    private int buyerTotalMoney;
    /* \brief     Estabelece a quantidade minimo de cada item*/
    private const int MIN_QUANTITY = 1;
    /* \brief     Constante de koban. */
    private const int KOBAN_PRICE = 1000;

    /* \brief     Atualiza visualmente a quantidade atual do item. */
    public void UpdateCurrentQuantity()
    {
        // Maps the slider's 0..1 value onto 1..quantity. For example, with quantity 10
        // (maxQuantity 9) and the slider at 0.5, floor(4.5 + 1) gives 5. At 1 it gives 10.
        currentQuantity = Mathf.FloorToInt(quantitySlider.value * maxQuantity + MIN_QUANTITY);

        currentQuantityLabel.text = currentQuantity.ToString();
        totalPriceMonLabel.text = (currentQuantity * pricePerUnits).ToString();

        // Strictly greater, so a buyer whose money exactly equals the total can still confirm.
        if (currentQuantity * pricePerUnits > buyerTotalMoney)
        {
            totalPriceMonLabel.color = Color.red;
            buyButton.isEnabled = false;
            buyButtonLabel.color = buyButton.disabledColor;
        }
        else
        {
            totalPriceMonLabel.color = Color.black;
            buyButton.isEnabled = true;
            buyButtonLabel.color = buyButtonStartColor;
        }
    }

    /* \brief     Prepara a janela com os dados passados. */
    public void SetShopQuantitySetup(int quantity, int price, int buyerMoney, bool isPlayer)
    {
        if (isPlayer)
        {
            buyButtonLabel.text = "Buy";
        }
        else
        {
            buyButtonLabel.text = "Sell";
        }
        // maxQuantity stores quantity minus one because UpdateCurrentQuantity adds MIN_QUANTITY
        // back, keeping the result at least 1.
        quantitySlider.value = MIN_QUANTITY / quantity;
        maxQuantity = quantity - MIN_QUANTITY;
        totalQuantityLabel.text = quantity.ToString();
        pricePerUnits = price;
        buyerTotalMoney = buyerMoney;

        // Must run after the price and money fields are set, since it reads them to colour the
        // total and enable the button.
        UpdateCurrentQuantity();
    }

    /* \brief     Metodo usado quando o botao de comprar e apertado. */
    public void OnBuyButtonClick()
    {
        // Passes the quantity computed on the last slider update, not a fresh read of the slider.
        uiShopWindow.OnQuantityPopUpBuyButtonClicked(currentQuantity);
    }

    /* \brief     Metodo usado quando o botao de cancelar e apertado. */
    public void OnCancelButtonClick()
    {
        uiShopWindow.OnQuantityPopUpCancelClicked();
    }
}
