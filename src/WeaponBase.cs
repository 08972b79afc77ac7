/*
 * Base for weapons on an Item: Awake takes over the item's instantiate, pack, equip and unequip
 * callbacks, so the weapon hides or shows its graphic and registers itself in the owner
 * Character's primary, secondary or terciary slot by slot index. SetWielder caches the wielder's
 * CharacterComponent and controller, which subclasses use for range, angle, speed and damage.
 * DealDurabilityDamage wears the item down and, below the break point, can break it early with a
 * growing chance.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public abstract class WeaponBase : MonoBehaviour
{
    /// <summary>
    /// Indexed by the item's GraphicObjectId, which must be a valid index; show, hide and
    /// GetGraphicController all read the same entry.
    /// </summary>
    [SerializeField]
    private WeaponGraphicController[] graphicObjects;

    protected Item item;
    protected CharacterComponent wielder;
    protected AbstractCharacterController wielderController;

    public Item Item
    {
        get { return item; }
    }

    public float CriticalFactor
    {
        get { return item.WeaponData.Critical; }
    }

    public WeaponGraphicController GetGraphicController()
    {
        return graphicObjects[item.WeaponData.GraphicObjectId];
    }

    public virtual void Awake()
    {
        item = GetComponent<Item>();
        // These assignments replace any callbacks already on the item, so subclasses overriding
        // Awake must call this version, as MeleeWeapon does.
        this.Item.OnInstantiated = ItemOnInstantiated;
        this.Item.OnPack = ItemOnPack;
        this.Item.OnEquip = ItemOnEquip;
        this.Item.OnUnequip = ItemOnUnequip;
    }

    protected virtual void ItemOnInstantiated()
    {
        HideGraphicObject();
    }

    protected virtual void ItemOnPack()
    {
        HideGraphicObject();
    }

    protected virtual void ItemOnEquip()
    {
        Character OwnerCharacter = this.Item.Owner.GetComponent<Character>();
        if (OwnerCharacter != null)
        {
            // Slots 0, 1 and 2 map to primary, secondary and terciary; any other index, a missing
            // index or an owner without Character leaves every slot unchanged.
            int? slotIndex = this.Item.SlotIndex;
            if ( slotIndex.HasValue )
            {
            switch (slotIndex.Value)
            {
                case 0:
                    OwnerCharacter.PrimaryWeapon = this;
                    break;

                case 1:
                    OwnerCharacter.SecondaryWeapon = this;
                    break;

                case 2:
                    OwnerCharacter.TerciaryWeapon = this;
                    break;
            }
            }
        }
    }

    protected virtual void ItemOnUnequip()
    {
        // Puts the weapon back under the owner at its origin and hides it, then clears only the
        // slot matching its index.
        transform.parent = item.Owner.transform;
        transform.localPosition = Vector3.zero;
        HideGraphicObject();

        int? slotIndex = this.Item.SlotIndex;
            if ( slotIndex.HasValue && this.Item.Owner.GetComponent<Character>() != null )
            {
        switch (slotIndex.Value)
        {
            case 0:
                this.Item.Owner.GetComponent<Character>().PrimaryWeapon = null;
                break;

            case 1:
                this.Item.Owner.GetComponent<Character>().SecondaryWeapon = null;
                break;

            case 2:
                this.Item.Owner.GetComponent<Character>().TerciaryWeapon = null;
                break;
        }
        }
    }

    public void ShowGraphicObject()
    {
        if (graphicObjects[item.WeaponData.GraphicObjectId] != null)
        {
            graphicObjects[item.WeaponData.GraphicObjectId].gameObject.SetActive(true);
        }
    }

    public void HideGraphicObject()
    {
        if (graphicObjects[item.WeaponData.GraphicObjectId] != null)
        {
            graphicObjects[item.WeaponData.GraphicObjectId].gameObject.SetActive(false);
        }
    }

    public virtual bool CanHit(Transform target)
    {
        return false;
    }

    public AbstractCharacterController GetWielderController()
    {
        return wielderController;
    }


    public Character GetWielder()
    {
        return wielder;
    }

    public void SetWielder(Character character)
    {
        // Each component is checked on its own; a missing one logs an error and keeps whatever was
        // stored before, which may be null.
        CharacterComponent character_Component = character.GetComponent<CharacterComponent>();
        if (character_Component != null)
        {
            wielder = character_Component;
        }
        else
        {
            Debug.LogError("[Weapon] Character given should be inherited as CharacterComponent.", this);
        }

        AbstractCharacterController controller_Component = character.GetComponent<AbstractCharacterController>();
        if (controller_Component != null)
        {
            wielderController = controller_Component;
        }
        else
        {
            Debug.LogError("[Weapon] Character given should have AbstractCharacterController component.", this);
        }
    }

    public void DealDurabilityDamage(int damage)
    {
        if (item.AttritionData != null)
        {
            // Uses the durability this damage will leave, so OnWeakened fires on the hit that
            // reaches the break point ratio, and is skipped while IsWeakened is set.
            if ((item.OnWeakened != null) && !item.AttritionData.IsWeakened &&
                (item.AttritionData.BreakPoint >= ((item.AttritionData.CurrentDurability - damage) / item.AttritionData.Durability)))
            {
                item.OnWeakened(item);
            }

            item.AttritionData.CurrentDurability -= damage;

            // Reaching zero breaks the item once; the IsBroken check keeps OnBroken from firing
            // again on later hits.
            if (!item.AttritionData.IsBroken && item.AttritionData.CurrentDurability <= 0)
            {
                item.AttritionData.IsBroken = true;
                if (item.OnBroken != null)
                {
                    item.OnBroken(item);
                }
            }

            float remainingDurabilityRatio = item.AttritionData.CurrentDurability / item.AttritionData.Durability;
            if (!item.AttritionData.IsBroken && remainingDurabilityRatio <= item.AttritionData.BreakPoint)
            {
                // Example: durability 100, break point 0.2 and 15 left give 1 - 15 / 20 = 0.25, so
                // a 25% chance to break now; the chance rises toward 1 as durability nears zero.
                float breakPointRatio = 1.0f - item.AttritionData.CurrentDurability / (item.AttritionData.BreakPoint * item.AttritionData.Durability);
                float random = UnityEngine.Random.value;
                if (random <= breakPointRatio)
                {
                    item.AttritionData.CurrentDurability = 0;
                    item.AttritionData.IsBroken = true;
                    if (item.OnBroken != null)
                    {
                        item.OnBroken(item);
                    }
                }
            }
        }
    }

    public bool IsBroken()
    {
        // Items without attrition data never count as broken.
        return (item.AttritionData != null && item.AttritionData.IsBroken);
    }
}
