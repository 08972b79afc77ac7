/*
 * Runs a timed strike: when its execute coroutine starts it posts a HUD indicator if a HudManager
 * exists, then waits, turns the hit trigger on, waits, turns it off, waits again and destroys its
 * own GameObject. While the trigger is on, OnHitTriggerEnter passes each entering character
 * hostile to the owner to CombatAnimationController, with a freeze time from the per-level table.
 */
using UnityEngine;
using System.Collections;

namespace KiPowers
{
    public class DragonWrath : KiPowerBase
    {
        [SerializeField, Header("DragonWrath specifics")]
        private int[] freezeTime;
        [SerializeField]
        private float timeToTurnOnHitTrigger;
        [SerializeField]
        private float timeToTurnOffHitTrigger;
        [SerializeField]
        private float timeToDestroyKiPower;

        public override void OnHitTriggerEnter(CharacterComponent otherCharacter)
        {
            if (otherCharacter.IsCharacterHostile(ownerCharacter))
            {
                // Level 1 reads freezeTime[0], so the array needs an entry for every level the
                // power can reach.
                CombatAnimationController.Instance.ApplyAttackHitEffects(OwnerController,
                                                                         otherCharacter.GetComponent<AbstractCharacterController>(),
                                                                         this,
                                                                         freezeTime[level - 1], 0f);
            }
        }

        protected override IEnumerator CoroutineExecute()
        {
            if (HudManager.Instance != null)
            {
                HudManager.Instance.CreateUiKipowerEffectActivated(GetActiveSpriteName(), 1.0f);
            }

            // The waits add up: with delays 0.5, 1 and 2, the trigger is live from 0.5s to 1.5s
            // and the object is gone at 3.5s.
            yield return new WaitForSeconds(timeToTurnOnHitTrigger);
            TurnOnHitTrigger();
            yield return new WaitForSeconds(timeToTurnOffHitTrigger);
            TurnOffHitTrigger();
            yield return new WaitForSeconds(timeToDestroyKiPower);
            Destroy(gameObject);
        }
    }
}
