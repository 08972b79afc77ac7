/*
 * Speeds its owner up for a per-level duration: attack speed and both normal and combat move
 * speeds are multiplied at the start, a HUD indicator is shown for that duration, and the same
 * factors are divided back out before the object destroys itself. The hit trigger is not used.
 */
using UnityEngine;
using System.Collections;

namespace KiPowers
{
    public class FallingLeafs : KiPowerBase
    {
        [SerializeField, Header ("FallingLeafs Specifics")]
        private float[] duration;
        [SerializeField]
        private float[] attackSpeedMultiplier;
        [SerializeField]
        private float[] moveSpeedMultiplier;

        protected override IEnumerator CoroutineExecute()
        {
            // With a move multiplier of 1.5, a speed of 4 becomes 6 and returns to 4 after the
            // wait; multipliers must be nonzero for the division to restore the value.
            ownerController.AttackSpeed *= attackSpeedMultiplier[level - 1];
            ownerController.NormalMoveSpeed *= moveSpeedMultiplier[level - 1];
            ownerController.CombatMoveSpeed *= moveSpeedMultiplier[level - 1];

            if (HudManager.Instance != null)
            {
                HudManager.Instance.CreateUiKipowerEffectActivated(GetActiveSpriteName(), duration[level - 1]);
            }

            yield return new WaitForSeconds(duration[level - 1]);
            ownerController.AttackSpeed /= attackSpeedMultiplier[level - 1];
            ownerController.NormalMoveSpeed /= moveSpeedMultiplier[level - 1];
            ownerController.CombatMoveSpeed /= moveSpeedMultiplier[level - 1];

            Destroy(gameObject);
        }

        public override void OnHitTriggerEnter(CharacterComponent otherCharacter)
        {
            //Nothing to do. Falling Leafs doesn't use hit trigger.
        }
    }
}
