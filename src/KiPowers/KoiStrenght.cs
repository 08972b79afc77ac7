/*
 * Grants a timed attack boost. On execute it fades in the koi and ki visuals and fades them out
 * after three seconds. It multiplies the owner's AttackPowerModifier by the level's factor for the
 * level's duration, then divides it back, and destroys itself two seconds later. Touching the
 * power has no effect.
 */
using System.Collections;
using UnityEngine;
using KiPowers;

namespace KiPowers
{
	public class KoiStrenght : KiPowerBase {

		[SerializeField, Header("KoiStrenght Specifics")]
		private float[] duration;
		[SerializeField]
		private float[] attackPowerMultiplier;
		[SerializeField]
		private GameObject graphicObject;
		[SerializeField]
		private TweenAlphaComponent tweenAlphaCarpa1;
		[SerializeField]
		private TweenAlphaComponent tweenAlphaCarpa2;
		[SerializeField]
		private TweenAlphaComponent tweenAlphaKiParticleEffect;



		override protected IEnumerator CoroutineExecute ()
		{
			tweenAlphaCarpa1.PlayForward ();
			tweenAlphaCarpa2.PlayForward ();
			tweenAlphaKiParticleEffect.PlayForward ();
			StartCoroutine (StopKiFxCoroutine ());

			// Multiplying and later dividing by the same factor lets overlapping boosts stack and
			// unwind independently: 1.0 × 1.5 × 2.0 gives 3.0, and removing the 2.0 leaves 1.5.
			ownerCharacter.AttackPowerModifier *= attackPowerMultiplier [level - 1];

			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName(), duration [level - 1]);
			}

			yield return new WaitForSeconds (duration [level - 1]);

			ownerCharacter.AttackPowerModifier /= attackPowerMultiplier [level - 1];

			yield return new WaitForSeconds (2f);

			Destroy (this.gameObject);
		}

		private IEnumerator StopKiFxCoroutine()
		{
			yield return new WaitForSeconds (3f);

			tweenAlphaCarpa1.PlayReverse ();
			tweenAlphaCarpa2.PlayReverse ();
			tweenAlphaKiParticleEffect.PlayReverse ();
		}

		public void LateUpdate()
		{
			//Mantém rotação do sprite da koi no centro da carpa
			graphicObject.transform.rotation = Quaternion.identity;
		}

		public override void OnHitTriggerEnter (CharacterComponent otherCharacter)
		{
		}
	}
}
