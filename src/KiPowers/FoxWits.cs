/*
 * Puts its owner into automatic block mode with a scaled defence power for a per-level duration
 * and shows a matching HUD indicator, then restores defence and turns block mode off. Its ki
 * effect fades in immediately and reverses after three seconds on a second coroutine, and the
 * object is destroyed two seconds after the effect ends.
 */
using UnityEngine;
using System.Collections;

namespace KiPowers
{
    public class FoxWits : KiPowerBase
    {
        [Header("FoxWits specifics")]
        [SerializeField]
        private float[] duration;
        [SerializeField]
        private float[] defencePowerMultiplier;
        [SerializeField]
        private TweenAlphaComponent tweenAlphaKiEffect;

        protected override IEnumerator CoroutineExecute()
        {
            tweenAlphaKiEffect.PlayForward();
            StartCoroutine(StopKiFxCoroutine());

            ownerCharacter.IsOnAutomaticBlockMode = true;
            // Defence is scaled from its current value: 10 with a multiplier of 2 becomes 20, and
            // the division after the wait brings it back to 10 if nothing else changed it
            // meanwhile.
            ownerCharacter.SetDefencePower(ownerCharacter.GetDefencePower() * defencePowerMultiplier[level - 1]);

            if (HudManager.Instance != null)
            {
                HudManager.Instance.CreateUiKipowerEffectActivated(GetActiveSpriteName(), duration[level - 1]);
            }

            yield return new WaitForSeconds(duration[level - 1]);
            ownerCharacter.SetDefencePower(ownerCharacter.GetDefencePower() / defencePowerMultiplier[level - 1]);
            ownerCharacter.IsOnAutomaticBlockMode = false;

            yield return new WaitForSeconds(2.0f);
            Destroy(gameObject);
        }

        private IEnumerator StopKiFxCoroutine()
        {
            yield return new WaitForSeconds(3.0f);
            tweenAlphaKiEffect.PlayReverse();
        }

        public override void OnHitTriggerEnter(CharacterComponent otherCharacter)
        {
            //Nothing to do. FoxWits doesn't use hit trigger.
        }
    }
}
