using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a character carries but does not wield: items out of sight under the owner, with quest
/// items among them. Stackable items of the same id join one stack.
/// </summary>
public class Backpack : MonoBehaviour
{
    /// <summary>
    /// Packed at Start, as if picked up before the level.
    /// </summary>
    [SerializeField]
    private Item[] startingItems;

    private List<Item> items = new List<Item>();

    /// <summary>
    /// Raised with the packed item, or with the stack it joined.
    /// </summary>
    public Action<Item> OnItemPacked;

    /// <summary>
    /// The packed items in their places, as a new list.
    /// </summary>
    public List<Item> Items
    {
        get { return new List<Item>(items); }
    }

    private void Start()
    {
        if (startingItems != null)
        {
            for (int i = 0; i < startingItems.Length; ++i)
            {
                if (startingItems[i] != null)
                {
                    Pack(startingItems[i]);
                }
            }
        }
    }

    /// <summary>
    /// Takes the item out of the equipment or backpack it was in and keeps it under the owner. A
    /// stackable item whose id is already packed adds its quantity to that stack and its own object
    /// is destroyed.
    /// </summary>
    public void Pack(Item item)
    {
        if (item == null || items.Contains(item))
        {
            return;
        }

        item.RaiseInstantiated();

        if (item.IsInsideEquipment())
        {
            item.OwnerEquipment.Unequip(item);
        }
        else if (item.IsInsideBackpack())
        {
            item.OwnerBackpack.Unpack(item);
        }

        Item stack = item.ItemData.Stackable ? FindItemById(item.ItemData.Id) : null;
        if (stack != null)
        {
            stack.ItemData.Quantity = stack.ItemData.Quantity + item.ItemData.Quantity;
            Destroy(item.gameObject);
            item = stack;
        }
        else
        {
            items.Add(item);
            item.PlaceInBackpack(this, items.Count - 1);
            item.transform.parent = transform;
            item.transform.localPosition = Vector3.zero;

            if (item.OnPack != null)
            {
                item.OnPack();
            }
        }

        if (OnItemPacked != null)
        {
            OnItemPacked(item);
        }
    }

    /// <summary>
    /// Takes the item out; the items after it move up one place. The object stays where it is.
    /// </summary>
    public void Unpack(Item item)
    {
        int place = items.IndexOf(item);
        if (place < 0)
        {
            Debug.LogWarning("[Backpack] " + item + " is not packed here.", this);
            return;
        }

        items.RemoveAt(place);
        item.ClearPlace();
        for (int i = place; i < items.Count; ++i)
        {
            items[i].PlaceInBackpack(this, i);
        }
    }

    /// <summary>
    /// Null when no packed item has this id.
    /// </summary>
    public Item GetQuestItemById(string id)
    {
        return FindItemById(id);
    }

    /// <summary>
    /// A quest item leaves the backpack when its quest takes it; destroying it is up to the caller.
    /// </summary>
    public void UnpackQuestItem(Item questItem)
    {
        Unpack(questItem);
    }

    private Item FindItemById(string id)
    {
        return items.Find(packedItem => packedItem != null && packedItem.ItemData.Id == id);
    }
}
