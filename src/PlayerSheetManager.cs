using UnityEngine;
using KiPowers;
using Ui;

/// <summary>
/// Keeps the player's sheet: the equipment it shows, the ki powers the player has equipped, and
/// the window itself, which the HUD opens and closes. The HUD's ready items and ki powers are used
/// through here.
/// </summary>
public class PlayerSheetManager : MonoBehaviour
{
    private static PlayerSheetManager instance;

    /// <summary>
    /// When left empty, the player's own equipment is used.
    /// </summary>
    [SerializeField]
    private EquipmentManager playerEquipment;
    /// <summary>
    /// The ki powers the HUD offers, in the order of its options; id None leaves an option empty.
    /// </summary>
    [SerializeField]
    private MyKiPowerStruct[] equipedKiPowers;

    private UIBaseWindow playerSheetWindow;

    private const string QUALITY_FRAME_SPRITE_PREFIX = "GUI_inventory_frame_";
    /// <summary>
    /// The ready items are equipment slots; the HUD names them with the first letter of the
    /// sheet's equipment slot type.
    /// </summary>
    private static readonly char EQUIPMENT_SLOT_TOKEN = UIPlayerSheetWindow.PlayerSheetSlotTypeEnum.E.ToString()[0];

    public static PlayerSheetManager Instance
    {
        get { return instance; }
    }

    public EquipmentManager PlayerEquipment
    {
        get
        {
            if (playerEquipment == null && PlayerComponent.Instance != null)
            {
                playerEquipment = PlayerComponent.Instance.Equipment;
            }
            return playerEquipment;
        }
    }

    /// <summary>
    /// The ids of the equipped ki powers, in the order of the HUD's options.
    /// </summary>
    public KiPowerBase.IdEnum[] EquipedKiPowersIds
    {
        get { return System.Array.ConvertAll(equipedKiPowers, kiPower => kiPower == null ? KiPowerBase.IdEnum.None : kiPower.id); }
    }

    /// <summary>
    /// The frame drawn around an item's icon, one for each quality: "GUI_inventory_frame_2" for an
    /// item of quality 2.
    /// </summary>
    public static string GetItemQualityFrameSpriteName(int quality)
    {
        return QUALITY_FRAME_SPRITE_PREFIX + quality;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[PlayerSheetManager] PlayerSheetManager has multiple instances and it should have only one.", this);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// A closed window stays registered in the UIManager, deactivated.
    /// </summary>
    public bool IsPlayerSheetOpen()
    {
        return playerSheetWindow != null && playerSheetWindow.gameObject.activeSelf;
    }

    /// <summary>
    /// The HUD's buttons stay off while the sheet is open.
    /// </summary>
    public void ShowPlayerSheet()
    {
        playerSheetWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIPlayerSheetWindow);
        if (playerSheetWindow != null && HudManager.Instance != null)
        {
            HudManager.Instance.DisableHudButtons();
        }
    }

    /// <summary>
    /// The equipment may have changed on the sheet, so the HUD's ready items are refreshed.
    /// </summary>
    public void ClosePlayerSheet()
    {
        if (IsPlayerSheetOpen())
        {
            UIManager.Instance.CloseWindow(UIEnumIdentifier.UIPlayerSheetWindow);
        }

        if (HudManager.Instance != null)
        {
            HudManager.Instance.EnableHudButtons();
            HudManager.Instance.UpdateReadItems();
        }
    }

    /// <summary>
    /// Uses one of the item in that equipment slot. Nothing happens for an empty slot or a dead
    /// player; the HUD's ready items show the new quantity, or the slot empty once the last one is
    /// used.
    /// </summary>
    public void UseReadyItem(char tokenFrom, int slot)
    {
        Item item = null;
        if (tokenFrom == EQUIPMENT_SLOT_TOKEN)
        {
            EquipmentManager equipment = PlayerEquipment;
            if (equipment != null && slot >= 0 && slot < equipment.Slots.Length)
            {
                item = equipment.Slots[slot];
            }
        }
        else
        {
            Debug.LogWarning("[PlayerSheetManager] Ready items are equipment slots, the slot type given (" + tokenFrom + ") is not.", this);
        }

        if (item != null && PlayerComponent.Instance != null && !PlayerComponent.Instance.IsDead())
        {
            item.Use();

            if (HudManager.Instance != null)
            {
                HudManager.Instance.UpdateReadItems();
            }
        }
    }

    /// <summary>
    /// Invokes the ki power equipped at that option. Ki is the player's health, so the power costs
    /// its ki from it, and it is not invoked unless the player has more ki than it costs.
    /// </summary>
    public void PlayerInvokeKiPower(int slot)
    {
        if (equipedKiPowers == null || slot < 0 || slot >= equipedKiPowers.Length || equipedKiPowers[slot] == null)
        {
            Debug.LogWarning("[PlayerSheetManager] There is no ki power at slot " + slot + ".", this);
            return;
        }

        MyKiPowerStruct kiPower = equipedKiPowers[slot];
        PlayerComponent player = PlayerComponent.Instance;
        if (kiPower.id == KiPowerBase.IdEnum.None || player == null || player.IsDead() || KiPowersManager.Instance == null)
        {
            return;
        }

        int kiCost = KiPowersManager.Instance.GetKiCost(kiPower.id, kiPower.level);
        Healthable playerKi = player.Healthable;
        if (playerKi.Health <= kiCost)
        {
            Debug.Log("[PlayerSheetManager] Not enough ki to invoke " + kiPower.id + ".", this);
            return;
        }

        playerKi.SetHealth(playerKi.Health - kiCost);

        // The power shows its own active effect in the HUD when it runs.
        GameObject kiPowerObject = KiPowersManager.Instance.InstantiateKiPower(kiPower.id, kiPower.level, player.gameObject);
        kiPowerObject.GetComponent<KiPowerBase>().Execute();
    }
}
