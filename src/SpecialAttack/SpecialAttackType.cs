namespace SpecialAttack
{
    /// <summary>
    /// The special attacks a character can start when its test criteria pass; NONE when none of
    /// them passes.
    /// </summary>
    public enum SpecialAttackType
    {
        NONE,
        /// <summary>
        /// A strike on a target that has not seen the attacker coming.
        /// </summary>
        Stealth
    }
}
