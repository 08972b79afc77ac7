using System;
using UnityEngine;

/// <summary>
/// An item of the game on its own object: its data, the character that carries it, and where it
/// sits, a backpack or an equipment slot. Weapons and other scripts on the object hook its
/// lifecycle callbacks.
/// </summary>
public class Item : MonoBehaviour
{
    [SerializeField]
    private ItemData itemData;
    [SerializeField]
    private WeaponData weaponData;
    [SerializeField]
    private AttritionData attritionData;
    [SerializeField]
    private DependenceData dependenceData;
    [SerializeField]
    private EffectData effectData;

    private GameObject owner;
    private CharacterComponent ownerCharacterComponent;
    private Backpack ownerBackpack;
    private EquipmentManager ownerEquipment;
    private int? slotIndex;
    private bool wasInstantiated = false;

    /// <summary>
    /// Raised once, after every script on the object woke up, so a weapon can build its state
    /// from the data.
    /// </summary>
    public Action OnInstantiated;
    public Action OnPack;
    public Action OnEquip;
    public Action OnUnequip;
    /// <summary>
    /// Raised after each use, with the quantity already lowered.
    /// </summary>
    public Action OnUse;
    public Action<Item> OnWeakened;
    public Action<Item> OnBroken;

    public ItemData ItemData
    {
        get { return itemData; }
    }

    public WeaponData WeaponData
    {
        get { return weaponData; }
    }

    /// <summary>
    /// Null when the item does not wear, so callers can test for it.
    /// </summary>
    public AttritionData AttritionData
    {
        get { return (itemData != null && itemData.HasAttrition) ? attritionData : null; }
    }

    /// <summary>
    /// Null when the item does not depend on another one, as a bow without arrows to name.
    /// </summary>
    public DependenceData DependenceData
    {
        get { return (dependenceData != null && !string.IsNullOrEmpty(dependenceData.DependenceItemId)) ? dependenceData : null; }
    }

    /// <summary>
    /// Null when the item has no effect.
    /// </summary>
    public EffectData EffectData
    {
        get { return (itemData != null && itemData.HasEffect) ? effectData : null; }
    }

    public GameObject Owner
    {
        get { return owner; }
    }

    public CharacterComponent OwnerCharacterComponent
    {
        get { return ownerCharacterComponent; }
    }

    public Backpack OwnerBackpack
    {
        get { return ownerBackpack; }
    }

    public EquipmentManager OwnerEquipment
    {
        get { return ownerEquipment; }
    }

    /// <summary>
    /// The slot of the equipment or the place in the backpack; null while the item lies free.
    /// </summary>
    public int? SlotIndex
    {
        get { return slotIndex; }
    }

    /// <summary>
    /// Its own handlers come first: a weakened item is marked so it is weakened only once, and a
    /// broken one is marked broken. Others add theirs with +=.
    /// </summary>
    private void Awake()
    {
        OnWeakened += MarkAsWeakened;
        OnBroken += MarkAsBroken;
    }

    /// <summary>
    /// Start runs after every Awake of the object, so the callbacks a weapon assigns in its Awake
    /// are in place here.
    /// </summary>
    private void Start()
    {
        RaiseInstantiated();
    }

    public bool IsInsideBackpack()
    {
        return ownerBackpack != null;
    }

    public bool IsInsideEquipment()
    {
        return ownerEquipment != null;
    }

    /// <summary>
    /// Uses one of the item: a broken item or an empty stack does nothing. Counted items lose one,
    /// and the last one leaves its backpack or equipment and is destroyed, after the OnUse
    /// listeners have seen it at zero.
    /// </summary>
    public void Use()
    {
        if (AttritionData != null && AttritionData.IsBroken)
        {
            Debug.Log("[Item] " + itemData.Id + " is broken and can not be used.", this);
            return;
        }

        if (itemData.UseQuantity && itemData.Quantity <= 0)
        {
            Debug.Log("[Item] " + itemData.Id + " has no quantity left.", this);
            return;
        }

        if (itemData.UseQuantity)
        {
            itemData.Quantity = itemData.Quantity - 1;
        }

        if (OnUse != null)
        {
            OnUse();
        }

        if (itemData.UseQuantity && itemData.Quantity <= 0)
        {
            if (IsInsideEquipment())
            {
                ownerEquipment.Unequip(this);
            }
            else if (IsInsideBackpack())
            {
                ownerBackpack.Unpack(this);
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Raises OnInstantiated the first time only: on Start, or earlier when the item is equipped or
    /// packed before its Start, so the weapon always sets itself up before it is equipped.
    /// </summary>
    internal void RaiseInstantiated()
    {
        if (!wasInstantiated)
        {
            wasInstantiated = true;
            if (OnInstantiated != null)
            {
                OnInstantiated();
            }
        }
    }

    /// <summary>
    /// Puts the item in an equipment slot of the owner; only EquipmentManager calls it.
    /// </summary>
    internal void PlaceInEquipment(EquipmentManager equipment, int slot)
    {
        SetOwner(equipment.gameObject);
        ownerEquipment = equipment;
        ownerBackpack = null;
        slotIndex = slot;
    }

    /// <summary>
    /// Puts the item in a place of the owner's backpack; only Backpack calls it.
    /// </summary>
    internal void PlaceInBackpack(Backpack backpack, int place)
    {
        SetOwner(backpack.gameObject);
        ownerBackpack = backpack;
        ownerEquipment = null;
        slotIndex = place;
    }

    /// <summary>
    /// The item lies free again, with no owner and no slot.
    /// </summary>
    internal void ClearPlace()
    {
        SetOwner(null);
        ownerBackpack = null;
        ownerEquipment = null;
        slotIndex = null;
    }

    private void SetOwner(GameObject newOwner)
    {
        owner = newOwner;
        ownerCharacterComponent = (newOwner != null) ? newOwner.GetComponent<CharacterComponent>() : null;
    }

    private void MarkAsWeakened(Item item)
    {
        if (AttritionData != null)
        {
            AttritionData.IsWeakened = true;
            Debug.Log("[Item] " + itemData.Id + " is weakened.", this);
        }
    }

    private void MarkAsBroken(Item item)
    {
        if (AttritionData != null)
        {
            AttritionData.IsBroken = true;
            Debug.Log("[Item] " + itemData.Id + " is broken.", this);
        }
    }
}
