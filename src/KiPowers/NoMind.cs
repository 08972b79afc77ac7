/*
 * Grants timed automatic blocking with boosted defence. On execute it fades in its ki effect,
 * which fades out after three seconds. It turns on the owner's automatic block mode, multiplies
 * defence power by the level's factor and shows the HUD icon for the duration. Afterwards it
 * divides defence back, turns block mode off and destroys itself two seconds later.
 */
using System.Collections;
using UnityEngine;
using KiPowers;

namespace KiPowers
{
	public class NoMind : KiPowerBase {

		[SerializeField, Header("NoMind specifics")]
		private float[] duration;
		[SerializeField]
		private float[] defencePowerMultiplier;
		[SerializeField]
		private TweenAlphaComponent tweenAlphaKiEffect;



		override protected IEnumerator CoroutineExecute ()
		{
			tweenAlphaKiEffect.PlayForward ();
			StartCoroutine (StopKiFxCoroutine ());

			ownerCharacter.IsOnAutomaticBlockMode = true;
			ownerCharacter.SetDefencePower (ownerCharacter.GetDefencePower () * defencePowerMultiplier [level - 1]);

			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName(), duration [level - 1]);
			}

			yield return new WaitForSeconds (duration [level - 1]);

			ownerCharacter.SetDefencePower (ownerCharacter.GetDefencePower () / defencePowerMultiplier [level - 1]);
			ownerCharacter.IsOnAutomaticBlockMode = false;

			yield return new WaitForSeconds (2f);

			Destroy (this.gameObject);
		}

		private IEnumerator StopKiFxCoroutine()
		{
			yield return new WaitForSeconds (3f);

			tweenAlphaKiEffect.PlayReverse ();
		}

		public override void OnHitTriggerEnter (CharacterComponent otherCharacter)
		{
		}
	}
}
