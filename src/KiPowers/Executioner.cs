/*
 * Changes its owner's critical stats for a per-level duration: it subtracts a per-level amount
 * from the critical range, multiplies the critical factor, and shows a HUD indicator for the same
 * duration before undoing both. Its ki effect fades in at once and reverses after three seconds on
 * a second coroutine. The object and its detached broken effect are destroyed two seconds after
 * the stats are restored.
 */
using UnityEngine;
using System.Collections;

namespace KiPowers
{
    public class Executioner : KiPowerBase
    {
        [Header("Executioner specifics")]
        [SerializeField]
        private float[] duration;
        [SerializeField]
        private int[] criticalRangeSubtract;
        [SerializeField]
        private float[] criticalFactorMultiplier;
        [SerializeField]
        private TweenAlphaComponent tweenAlphaKiEffect;
        [SerializeField]
        private TweenAlphaComponent brokenEffect;

        protected override IEnumerator CoroutineExecute()
        {
            tweenAlphaKiEffect.PlayForward();
            // Detached so it stays put instead of following this object; since it is no longer a
            // child, it has to be destroyed on its own at the end.
            brokenEffect.transform.parent = null;
            StartCoroutine(StopKiAndBrokenFxCoroutine());

            ownerCharacter.AttackerCriticalRangeSubtract += criticalRangeSubtract[level - 1];
            ownerCharacter.AttackerCriticalFactorMultiplier *= criticalFactorMultiplier[level - 1];

            if (HudManager.Instance != null)
            {
                HudManager.Instance.CreateUiKipowerEffectActivated(GetActiveSpriteName(), duration[level - 1]);
            }

            // Subtracting and dividing afterwards restores the exact values only if the same level
            // entries are used and the multiplier is nonzero; with duration 5 the stats return at
            // 5s and everything is destroyed at 7s.
            yield return new WaitForSeconds(duration[level - 1]);
            ownerCharacter.AttackerCriticalRangeSubtract -= criticalRangeSubtract[level - 1];
            ownerCharacter.AttackerCriticalFactorMultiplier /= criticalFactorMultiplier[level - 1];

            yield return new WaitForSeconds(2.0f);
            Destroy(brokenEffect.gameObject);
            Destroy(gameObject);
        }

        private IEnumerator StopKiAndBrokenFxCoroutine()
        {
            yield return new WaitForSeconds(3.0f);
            tweenAlphaKiEffect.PlayReverse();
            brokenEffect.PlayReverse();
        }

        public override void OnHitTriggerEnter(CharacterComponent otherCharacter)
        {
            //Nothing to do. Executioner does nothing onHit.
        }
    }
}
