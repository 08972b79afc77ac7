using System.Linq;
using UnityEngine;
using Ui;

/// <summary>
/// The player sheet window: the player's level, mon and ki, and the names of the items in its
/// equipment, read again each time it opens. Its slot types name where an item comes from when
/// the sheet or the HUD asks for it to be used.
/// </summary>
public class UIPlayerSheetWindow : UIBaseWindow
{
    /// <summary>
    /// The first letter of a member's name is the token that goes with a slot index, so
    /// E.ToString()[0] gives 'E'. E stands for the equipment slots, which hold the ready items.
    /// </summary>
    public enum PlayerSheetSlotTypeEnum
    {
        E
    }

    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel monLabel;
    [SerializeField]
    private UILabel kiLabel;
    /// <summary>
    /// One line for each item equipped, in the order of the slots.
    /// </summary>
    [SerializeField]
    private UILabel equipmentLabel;

    public override void Initialize()
    {
        DisableInteraction();
        Panel.alpha = 0f;
        Deactivate();
    }

    public override void Show()
    {
        PlayerComponent player = PlayerComponent.Instance;
        levelLabel.text = player.GetLevel().ToString();
        monLabel.text = player.GetMon().ToString(UIManager.MONEY_FORMAT);
        kiLabel.text = Mathf.FloorToInt(player.Healthable.Health).ToString();
        equipmentLabel.text = string.Join("\n", PlayerSheetManager.Instance.PlayerEquipment.Slots.Where(item => item != null).Select(item => item.ItemData.Name));
        Debug.Log("[UIPlayerSheetWindow] Level " + levelLabel.text + ", " + monLabel.text + " mon, " + kiLabel.text + " ki; equipped: " + equipmentLabel.text.Replace("\n", ", ") + ".");

        Activate();
        Panel.alpha = 1f;
        EnableInteraction();
    }

    public override void Close()
    {
        DisableInteraction();
        Panel.alpha = 0f;
        Deactivate();
    }
}
