/*
 * Drives one day slot in the daily rewards grid. Awake shows the day number and finds the rewards
 * window on the direct parent. SetupItemData fills the slot at the end of the frame, either from
 * an item or with a placeholder. SetToday, SetTomorrow and SetCheck switch the slot's banners and
 * check mark. OnItemClick passes the slot's dayId up to the window.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A component of the Daily Rewards Window. Represents A single day slot,   
/// </summary>
public class UIDailyRewardsDay : MonoBehaviour
{
    [SerializeField]
    private int dayId;
    [SerializeField]
    private UILabel labelDay;
    [SerializeField]
    private UISprite spriteItemIlustration;
    [SerializeField]
    private UILabel labelItemQuantity;
    [SerializeField]
    private UISprite spriteCheck;
    [SerializeField]
    private GameObject containerTodayBanner;
    [SerializeField]
    private GameObject containerTomorrowBanner;
    [SerializeField]
    private GameObject containerDay;
    [SerializeField]
    private UISprite spriteSlotBackground;
    [SerializeField]
    private UISprite spriteFrame;

    [SerializeField]
    [Header("Today Sprites Resize")]
    private Vector2 todayBgSize;
    [SerializeField]
    private Vector2 todayFrameSize;
    [SerializeField]
    private Vector2 todayItemSpriteSize;

    private Ui.UIDailyRewardsWindow uiWindowReference;

    private void Awake()
    {
        // dayId is zero-based and the label shows it one-based: dayId 0 displays "1" and dayId 6
        // displays "7".
        labelDay.text = (dayId+1).ToString();
        // The slot must be a direct child of the object carrying UIDailyRewardsWindow, since only
        // the immediate parent is searched; OnItemClick relies on this reference.
        uiWindowReference = transform.parent.GetComponent<Ui.UIDailyRewardsWindow>();
    }
    
    public void SetupItemData (Item item)
    {
        // The data is applied by a coroutine, so the sprites and labels change at the end of the
        // current frame rather than during this call.
        StartCoroutine(CoroutineSetupItemData(item));
    }
    public void SetCheck (bool value)
    {
        spriteCheck.gameObject.SetActive(value);
    }
    public void SetToday (bool value)
    {
        containerTodayBanner.gameObject.SetActive(value);
        // Passing false only hides the banner; the enlarged sizes and the hidden day container
        // from an earlier true call stay as they are.
        if(value)
        {
            //Aranged on code so it can be set on puglin Inspector without resizing
            spriteSlotBackground.SetDimensions((int)todayBgSize.x, (int)todayBgSize.y);
            spriteFrame.SetDimensions((int)todayFrameSize.x, (int)todayFrameSize.y);
            spriteItemIlustration.SetDimensions((int)todayItemSpriteSize.x, (int)todayItemSpriteSize.y);
            // The today slot hides its day-number container, so only the today banner marks it.
            containerDay.gameObject.SetActive(false);
        }
    }
    public void SetTomorrow (bool value)
    {
        containerTomorrowBanner.gameObject.SetActive(value);
    }

    private IEnumerator CoroutineSetupItemData(Item item)
    {        
        // Waits until the end of the frame before touching the sprites.
        yield return new WaitForEndOfFrame();

        if (item != null)
        {
            //Crafted for supporting Item atlas separation.
            UIAtlas spriteContainerAtlas = NguiUtils.FindAtlasThatContainsSprite(item.ItemData.SpriteIconName, Ui.UIManager.Instance.ItemAtlas);

            //Set sprite name to represent it, only we care about
            spriteItemIlustration.atlas = spriteContainerAtlas;
            spriteItemIlustration.spriteName = item.ItemData.SpriteIconName;

            //Select from PlayersheetManager for get the correct sprite frame
            spriteFrame.spriteName = PlayerSheetManager.GetItemQualityFrameSpriteName(item.ItemData.Quality);

            // The quantity label is shown only for stackable items, and its text is set only then,
            // so a non-stackable item leaves the old text on the hidden label.
            labelItemQuantity.gameObject.SetActive(item.ItemData.Stackable);
            if (item.ItemData.Stackable)
            {
                labelItemQuantity.text = item.ItemData.Quantity.ToString();
            }
        }

        //No item means sprites from special sheet number 3 from the item sheet
        else
        {
            // A null item shows the placeholder icon, looked up in whichever item atlas holds it,
            // with the default frame and no quantity.
            UIAtlas spriteContainerAtlas = NguiUtils.FindAtlasThatContainsSprite("GUI_inventory_none", Ui.UIManager.Instance.ItemAtlas);

            spriteFrame.spriteName = "GUI_Frame_Default";
            spriteItemIlustration.atlas = spriteContainerAtlas;
            spriteItemIlustration.spriteName = "GUI_inventory_none";
            labelItemQuantity.gameObject.SetActive(false);
        }
    }

    public void OnItemClick()
    {
        // Reports this slot's zero-based dayId, not the displayed day number.
        uiWindowReference.OnItemClick(dayId);
    }
}
