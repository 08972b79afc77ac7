/// <summary>
/// The terms in which combat between characters is worked out.
/// </summary>
public static class CombatService
{
    /// <summary>
    /// What one attack came to, from which its damage is worked out: whether it landed as a
    /// critical hit, and the factor a critical hit multiplies the damage by. The default value is
    /// a plain hit.
    /// </summary>
    public struct AttackResult
    {
        private readonly bool isCritical;
        private readonly float criticalFactor;

        public AttackResult(bool isCritical, float criticalFactor)
        {
            this.isCritical = isCritical;
            this.criticalFactor = criticalFactor;
        }

        public bool IsCritical
        {
            get { return isCritical; }
        }

        /// <summary>
        /// Only meaningful when IsCritical is true.
        /// </summary>
        public float CriticalFactor
        {
            get { return criticalFactor; }
        }
    }
}
