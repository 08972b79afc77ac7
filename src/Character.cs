using UnityEngine;

/// <summary>
/// A character that can wield weapons: equipping puts a weapon in one of its three slots (primary,
/// secondary, tertiary), and its melee reach is set on it.
/// </summary>
public class Character : MonoBehaviour
{
    [SerializeField]
    private float meleeAttackRange = 2f;

    public WeaponBase PrimaryWeapon { get; set; }
    public WeaponBase SecondaryWeapon { get; set; }
    public WeaponBase TerciaryWeapon { get; set; }

    /// <summary>
    /// Distance from the character's position within which its melee attacks reach.
    /// </summary>
    public float GetMeleeAttackRange()
    {
        return meleeAttackRange;
    }
}
