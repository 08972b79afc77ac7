/*
 * Puts the owner in strike-down mode for the level's duration, with the level's enemy ki
 * threshold, while its ki effect fades in and fades out after three seconds. When the duration
 * ends it clears the mode, resets the threshold to 0 and destroys itself two seconds later.
 * Touching the power has no effect.
 */
using System.Collections;
using UnityEngine;

namespace KiPowers
{
	public class StrikeDown : KiPowerBase
	{
		[SerializeField, Header("StrikeDown specifics")]
		private float[] duration;
		[SerializeField]
		private int[] enemiesKiThreshold;
		[SerializeField]
		private TweenAlphaComponent tweenAlphaKiEffect;



		override protected IEnumerator CoroutineExecute ()
		{
			tweenAlphaKiEffect.PlayForward ();
			StartCoroutine (StopKiFxCoroutine ());

			ownerCharacter.IsOnStrikeDownMode = true;
			ownerCharacter.StrikeDownModeKiThreshold = enemiesKiThreshold[level - 1];

			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName(), duration [level - 1]);
			}

			yield return new WaitForSeconds (duration [level - 1]);

			ownerCharacter.IsOnStrikeDownMode = false;
			ownerCharacter.StrikeDownModeKiThreshold = 0;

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
