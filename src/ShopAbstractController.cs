/*
 * Base for shop screens that slide a master scroll view between buy, sell and repair sections and
 * fade the whole panel in and out. Subclasses call initialize, which resets all four scroll views.
 * It then looks up the spring panel, the two item descriptions under the master view, the fade
 * tween and one grid per section. The scrollTo methods start a SpringPanel toward a computed x
 * offset. switchVisible plays the fade tween and, if on-screen joysticks are on, turns them off
 * when showing.
 */
using UnityEngine;

public abstract class ShopAbstractController : MonoBehaviour
{
    [SerializeField]
    private ShopItemDescriptionComponent buyItemDescriptionComponent;
    [SerializeField]
    private ShopItemDescriptionComponent sellItemDescriptionComponent;
    [SerializeField]
    protected GameObject buySlotPrefab;
    [SerializeField]
    protected GameObject buySlotRepairPrefab;
    [SerializeField]
    protected UIScrollView masterScrollView;
    [SerializeField]
    protected UIScrollView buyScrollView;
    [SerializeField]
    protected UIScrollView sellScrollView;
    [SerializeField]
    protected UIScrollView repairScrollView;
    [SerializeField]
    private Transform buyScrollTarget;
    [SerializeField]
    private Transform sellScrollTarget;
    [SerializeField]
    private Transform repairScrollTarget;
    [SerializeField]
    private GridController buyGrid;
    [SerializeField]
    private GridController sellGrid;
    [SerializeField]
    private GridController repairGrid;
    [SerializeField]
    private SpringPanel springPanel;
    [SerializeField]
    private bool isHide;
    [SerializeField]
    private TweenAlpha tween;
    [SerializeField]
    private float springStrenght = 10f;

    /// <summary>
    /// Needs the four serialized scroll views assigned and children named ItemToBuyDescription and
    /// ItemToSellDescription under the master view; the serialized panel, descriptions, tween and
    /// grids are overwritten here.
    /// </summary>
    protected void initialize()
    {
        resetScrollViewsPositions();
        springPanel = masterScrollView.GetComponent<SpringPanel>();
        buyItemDescriptionComponent = masterScrollView.transform.Find("ItemToBuyDescription").GetComponent<ShopItemDescriptionComponent>();
        sellItemDescriptionComponent = masterScrollView.transform.Find("ItemToSellDescription").GetComponent<ShopItemDescriptionComponent>();
        tween = GetComponent<TweenAlpha>();
        buyGrid = buyScrollView.GetComponentInChildren<GridController>();
        sellGrid = sellScrollView.GetComponentInChildren<GridController>();
        repairGrid = repairScrollView.GetComponentInChildren<GridController>();
    }

    public virtual void startInteract()
    {
        
    }

    private void resetScrollViewsPositions()
    {
        masterScrollView.ResetPosition();
        buyScrollView.ResetPosition();
        sellScrollView.ResetPosition();
        repairScrollView.ResetPosition();
    }

    public void scrollToBuy()
    {
        // Target x is the negated local x of the buy description minus half the screen width, e.g.
        // local x 400 on a 1280-wide screen gives -1040; Screen.width / 2 is integer division.
        SpringPanel.Begin(springPanel.gameObject, new Vector3(-buyItemDescriptionComponent.transform.localPosition.x - (Screen.width/2),0,0), springStrenght);
    }

    public void scrollToSell()
    {
        SpringPanel.Begin(springPanel.gameObject, new Vector3(-sellItemDescriptionComponent.transform.localPosition.x - (Screen.width / 2),0,0), springStrenght);
    }

    public void scrollToRepair()
    {
        // Uses the right edge of the master view's bounds instead of a description component.
        Vector3 posReapair = new Vector3(-(masterScrollView.bounds.max.x - Screen.width / 2), 0, 0);
        SpringPanel.Begin(springPanel.gameObject, posReapair, springStrenght);
    }

    public UIScrollView getMasterScrollView()
    {
        return masterScrollView;
    }

    public GridController getBuyGrid()
    {
        return buyGrid;
    }

    public GridController getSellGrid()
    {
        return sellGrid;
    }

    public GridController getRepairGrid()
    {
        return repairGrid;
    }

    public void onBuyItem()
    {

    }

    public void onSellItem()
    {

    }

    public ShopItemDescriptionComponent getBuyItemDescription()
    {
        return buyItemDescriptionComponent;
    }

    public ShopItemDescriptionComponent getSellItemDescription()
    {
        return sellItemDescriptionComponent;
    }

    /// <summary>
    /// Passes the current hidden flag as the visibility to apply, so a hidden panel is shown and a
    /// shown one hidden; switchVisible stores the new flag.
    /// </summary>
    public void switchCurrentVisible()
    {
        switchVisible(isHide);
    }

    public void switchVisible(bool stateVisible)
    {
        resetScrollViewsPositions();
        // The tween is enabled before playing in either direction.
        tween.enabled = true;
        if (stateVisible)
        {
            tween.PlayForward();
            if (InputManager.Instance.VirtualJoysticksOn)
            {
                InputManager.Instance.TurnVirtualJoysticksOn(false);
            }
        }
        else
        {
            tween.PlayReverse();
            if (InputManager.Instance.VirtualJoysticksOn)
            {
                InputManager.Instance.TurnVirtualJoysticksOn(true);
            }
        }
        isHide = !stateVisible;
    }
}
