using UnityEngine;

/// <summary>
/// The equipment of a character: a fixed row of slots, where slots 0, 1 and 2 hold the primary,
/// secondary and tertiary weapon and the later ones the ready items. The items set in the
/// inspector are equipped at Start, so a character begins with its weapon in hand.
/// </summary>
public class EquipmentManager : MonoBehaviour
{
    [SerializeField]
    private int slotsQuantity = 10;
    /// <summary>
    /// Equipped at Start, each in the slot of its index; empty entries leave the slot empty.
    /// </summary>
    [SerializeField]
    private Item[] startingItems;

    private Item[] slots;

    /// <summary>
    /// Empty slots are null.
    /// </summary>
    public Item[] Slots
    {
        get { return slots; }
    }

    /// <summary>
    /// The slots exist from Awake, so other scripts can read them in their Start.
    /// </summary>
    private void Awake()
    {
        int startingQuantity = (startingItems != null) ? startingItems.Length : 0;
        slots = new Item[Mathf.Max(slotsQuantity, startingQuantity)];
    }

    private void Start()
    {
        if (startingItems != null)
        {
            for (int i = 0; i < startingItems.Length; ++i)
            {
                if (startingItems[i] != null)
                {
                    Equip(startingItems[i], i);
                }
            }
        }
    }

    /// <summary>
    /// Finds the first equipped item with this id; item is null when there is none.
    /// </summary>
    public bool TryGetItemById(string id, out Item item)
    {
        item = null;
        for (int i = 0; i < slots.Length && item == null; ++i)
        {
            if (slots[i] != null && slots[i].ItemData.Id == id)
            {
                item = slots[i];
            }
        }
        return item != null;
    }

    /// <summary>
    /// Puts the item in the slot: an item already there is unequipped first, and the item leaves
    /// the backpack or the equipment it was in. It moves under the owner, unless it already sits
    /// somewhere below it (as a weapon held in the hand), then OnEquip is raised and a weapon gets
    /// the owner as its wielder.
    /// </summary>
    public void Equip(Item item, int slotIndex)
    {
        if (item == null || slotIndex < 0 || slotIndex >= slots.Length)
        {
            Debug.LogError("[EquipmentManager] Can not equip " + item + " at slot " + slotIndex + ".", this);
            return;
        }

        // The weapon builds its state from the data before it is equipped.
        item.RaiseInstantiated();

        if (slots[slotIndex] != null && slots[slotIndex] != item)
        {
            Unequip(slots[slotIndex]);
        }

        if (item.IsInsideEquipment())
        {
            item.OwnerEquipment.Unequip(item);
        }
        else if (item.IsInsideBackpack())
        {
            item.OwnerBackpack.Unpack(item);
        }

        slots[slotIndex] = item;
        item.PlaceInEquipment(this, slotIndex);

        if (!item.transform.IsChildOf(transform))
        {
            item.transform.parent = transform;
            item.transform.localPosition = Vector3.zero;
        }

        if (item.OnEquip != null)
        {
            item.OnEquip();
        }

        WeaponBase weapon = item.GetComponent<WeaponBase>();
        Character character = GetComponent<Character>();
        if (weapon != null && character != null)
        {
            weapon.SetWielder(character);
        }
    }

    /// <summary>
    /// Takes the item out of its slot. OnUnequip is raised while the item still knows its owner
    /// and slot; after it the item lies free.
    /// </summary>
    public void Unequip(Item item)
    {
        int slotIndex = System.Array.IndexOf(slots, item);
        if (item == null || slotIndex < 0)
        {
            Debug.LogWarning("[EquipmentManager] " + item + " is not equipped here.", this);
            return;
        }

        if (item.OnUnequip != null)
        {
            item.OnUnequip();
        }

        slots[slotIndex] = null;
        item.ClearPlace();
    }
}
