using UnityEngine;

/// <summary>
/// Hashes of the characters' animator parameters and tags, computed once so the controllers do not
/// hash the names every frame.
/// </summary>
public static class AnimHashes
{
    /// <summary>
    /// Bool held while the character dies.
    /// </summary>
    public static readonly int DyingBool = Animator.StringToHash("Dying");

    /// <summary>
    /// Integer: the WeaponData.ClassEnum value of the weapon in hand.
    /// </summary>
    public static readonly int WeaponType = Animator.StringToHash("WeaponType");

    /// <summary>
    /// Integer: the MeleeWeapon.AttackDirection value of the next attack.
    /// </summary>
    public static readonly int AttackDirection = Animator.StringToHash("AttackDirection");

    /// <summary>
    /// Trigger that starts an attack.
    /// </summary>
    public static readonly int AttackTrigger = Animator.StringToHash("Attack");

    /// <summary>
    /// Tag of the attack states, compared with AnimatorStateInfo.tagHash.
    /// </summary>
    public static readonly int AttackTag = Animator.StringToHash("Attack");
}
