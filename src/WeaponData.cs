using UnityEngine;

/// <summary>
/// The weapon part of an item, set in the inspector: its class and the factors combat and the shop
/// read.
/// </summary>
[System.Serializable]
public class WeaponData
{
    /// <summary>
    /// The animator takes the class as an integer, so the order of these values must not change.
    /// Unarmed is 0.
    /// </summary>
    public enum ClassEnum
    {
        Unarmed,
        OneHandedSwift,
        TwoHandedSwift,
        OneHandedBulky,
        TwoHandedBulky,
        Spear,
        Polearm,
        Staff,
        Bastard,
        Throw,
        LongBow,
        ShortBow,
        Chained,
        Rifle,
        Pistol,
        Grenade
    }

    [SerializeField]
    private ClassEnum weaponClass;
    public ClassEnum WeaponClass { get { return weaponClass; } }

    /// <summary>
    /// Multiplies the wielder's attack power.
    /// </summary>
    [SerializeField]
    private float damage;
    public float Damage { get { return damage; } }

    [SerializeField]
    private float defense;
    public float Defense { get { return defense; } }

    /// <summary>
    /// Multiplies the wielder's attack speed; for ranged weapons also the projectile's speed.
    /// </summary>
    [SerializeField]
    private float speed;
    public float Speed { get { return speed; } }

    /// <summary>
    /// How far a projectile of a ranged weapon flies.
    /// </summary>
    [SerializeField]
    private float range;
    public float Range { get { return range; } }

    /// <summary>
    /// The factor a critical hit with this weapon multiplies the damage by.
    /// </summary>
    [SerializeField]
    private float critical;
    public float Critical { get { return critical; } }

    /// <summary>
    /// Index of the weapon's graphic among the graphic objects of its prefab.
    /// </summary>
    [SerializeField]
    private int graphicObjectId;
    public int GraphicObjectId { get { return graphicObjectId; } }

    /// <summary>
    /// The projectile a ranged weapon holds and launches.
    /// </summary>
    [SerializeField]
    private string projectileId;
    public string ProjectileId { get { return projectileId; } }
}
