/*
 * Drives a ranged weapon through preparation, aiming and firing. OnPreparation spawns one
 * projectile in the wielder's right hand, UpdateAiming turns it toward the aim direction, and
 * Shoot checks remaining uses, breakage and the required ammunition item before releasing it with
 * speed and damage from the wielder and weapon data. OnUnpreparation discards an unfired
 * projectile. When a counted weapon uses its last charge, it tries to switch the owner to a melee
 * weapon, leaves its container and destroys its GameObject.
 */
using UnityEngine;

public class LongRangeWeapon : WeaponBase
{
    /// <summary>
    /// Reused as the out target of each ammunition lookup; it holds the last item found.
    /// </summary>
    private Item dependenceItem;
    /// <summary>
    /// The projectile held in hand between preparation and firing; it is null when none is loaded,
    /// which is what lets OnPreparation spawn a new one.
    /// </summary>
    private LongRangeProjectile longRangeProjectile;
    private const float PROJECTILE_BASE_SPEED = 7f;

    public void OnPreparation()
    {
        // Calling this again while a projectile is loaded does nothing, so at most one is held at
        // a time.
        if (longRangeProjectile == null)
        {
            GameObject clone = ProjectilesManager.Instance.InstantiateProjectile(this.item.WeaponData.ProjectileId);
            if (clone != null)
            {
                longRangeProjectile = clone.GetComponent<LongRangeProjectile>();
                if (longRangeProjectile != null)
                {
                    if (wielder.RightHand != null)
                    {
                        longRangeProjectile.transform.parent = wielder.RightHand.transform;
                        longRangeProjectile.transform.localPosition = Vector3.zero;
                        // The projectile starts facing the weapon's forward, and UpdateAiming
                        // turns it from there.
                        longRangeProjectile.transform.forward = transform.forward;
                    }
                    else
                    {
                        Debug.LogError("[LongRangeWeapon] No RightHand assigned on " + wielder.name, this);
                    }
                }
                else
                {
                    Debug.LogError("[LongRangeWeapon] Could not get LongRangeProjectile component from prefab instantiaed.", this);
                }
            }
            else
            {
                Debug.LogError("[LongRangeWeapon] Projectile could not be instantiated!", this);
            }
        }
    }

    public void UpdateAiming(Vector3 aimingForward)
    {
        if (longRangeProjectile != null)
        {
            Quaternion targetRotation = Quaternion.LookRotation(aimingForward);

            // Turns at most 250 degrees per second, so at 60 frames per second each call moves it
            // about 4.2 degrees toward the target and large changes take several frames.
            longRangeProjectile.transform.rotation = Quaternion.RotateTowards(
                longRangeProjectile.transform.rotation, targetRotation, 250f * Time.deltaTime);
        }
    }

    public void OnUnpreparation()
    {
        if (longRangeProjectile != null)
        {
            // Only the unfired projectile is destroyed; no use or ammunition is consumed.
            Destroy(longRangeProjectile.gameObject);
            longRangeProjectile = null;
        }
    }

    public void Shoot(Vector3 initialPosition, Vector3 direction)
    {
        // True when the weapon does not count uses, or when it does and has at least one left; a
        // broken weapon never fires. When this ends false, the shot is skipped and the projectile
        // stays in hand.
        bool hasToDestroy = ((this.Item.ItemData.UseQuantity && (this.Item.ItemData.Quantity > 0)) || !this.Item.ItemData.UseQuantity);
        if (this.Item.AttritionData != null && this.Item.AttritionData.IsBroken)
        {
            hasToDestroy = false;
        }

        //Checking ammunition
        if (hasToDestroy)
        {
            // Weapons without dependence data need no ammunition item; for the others the item
            // must be in the owner's equipment, and Use is called on it before the shot.
            if (this.Item.DependenceData != null)
            {
                if (this.Item.OwnerEquipment.TryGetItemById(this.Item.DependenceData.DependenceItemId, out dependenceItem))
                {
                    //Have ammunition
                    dependenceItem.Use();
                }
                else
                {
                    //Doesn't have ammunition    
                    hasToDestroy = false;
                }
            }
        }

        //Ammo consumed
        if (hasToDestroy)
        {
            // Counted weapons lose one use per shot, for example 3 becomes 2; uncounted ones keep
            // their quantity.
            this.Item.ItemData.Quantity = this.Item.ItemData.UseQuantity ? this.Item.ItemData.Quantity - 1 : this.Item.ItemData.Quantity;
            if (longRangeProjectile != null)
            {
                longRangeProjectile.transform.parent = null;
                // Speed is attack speed times weapon speed times 7, for example 1.2 × 2 × 7 =
                // 16.8; damage is attack power times its modifier times weapon damage.
                longRangeProjectile.LaunchMe(wielder,
                                             initialPosition,
                                             direction,
                                             this.Item.WeaponData.Range,
                                             this.wielderController.AttackSpeed * this.Item.WeaponData.Speed * PROJECTILE_BASE_SPEED,
                                             this.wielder.AttackPower * this.wielder.AttackPowerModifier * this.Item.WeaponData.Damage);
                // Cleared after launch so the flying projectile is not touched again and the next
                // preparation spawns a fresh one.
                longRangeProjectile = null;
            }
            else
            {
                Debug.LogError("[LongRangeWeapon] Could not get LongRangeProjectile component from prefab instantiaed.", this);
            }
            // Each shot that passes the checks costs one point of durability.
            DealDurabilityDamage(1);

            //If no ammo, the weapon is destroyed and the character changes to another weapon or to unarmed combat.
            if (this.Item.ItemData.UseQuantity && this.Item.ItemData.Quantity == 0)
            {
                //First change weapon
                this.Item.Owner.GetComponent<AbstractCharacterController>().TryToAlternateBetweenMeleeWeapons();
                //Later destroy this one
                if (this.Item.IsInsideEquipment())
                {
                    // The owner is switched to another weapon first, then this item is taken out
                    // of whichever container holds it.
                    this.Item.OwnerEquipment.Unequip(this.Item);
                }
                else if (this.Item.IsInsideBackpack())
                {
                    this.Item.OwnerBackpack.Unpack(this.Item);
                }
                // From here hasToDestroy means the weapon itself is removed; it is set only when
                // this shot took the last use, for example quantity 1 became 0.
                hasToDestroy = true;
            }
            else
            {
                hasToDestroy = false;
            }

            if (hasToDestroy)
            {
                Debug.Log("[LongRangeWeapon]Weapon destroyed, it is over.");
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Reports only whether the ammunition item is present in the owner's equipment, or true when
    /// the weapon needs none; counts and breakage are not checked.
    /// </summary>
    public bool HasAmmunition()
    {
        bool hasAmmunition = false;

        //Checking ammunition
        if (this.Item.DependenceData != null)
        {
            if (this.Item.OwnerEquipment.TryGetItemById(this.Item.DependenceData.DependenceItemId, out dependenceItem))
            {
                //Have ammunition
                hasAmmunition = true;
            }
            else
            {
                //Doesn't have ammunition 
                hasAmmunition = false;
            }
        }
        else
        {
            hasAmmunition = true;
        }

        return hasAmmunition;
    }
}
