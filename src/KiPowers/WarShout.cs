/*
 * Plays a shout with particles, ki effect and audio and shows the HUD icon for one second. It arms
 * the level's hit trigger after a delay, stops the effects after a second delay, and destroys
 * itself two seconds later. The trigger stays armed until destruction.
 */
using System.Collections;
using UnityEngine;

namespace KiPowers
{
	public class WarShout : KiPowerBase
	{
		[SerializeField, Header("WarShout specifics")]
		private float[] duration;
		[SerializeField]
		private int[] enemiesKiThreshold;
		[SerializeField]
		private float timeToTurnOnHitTrigger;
		[SerializeField]
		private float timeToStopKiPower;
		[SerializeField]
		private TweenAlphaComponent tweenKiEffect;
		[SerializeField]
		private ParticleSystem particle;



		override protected IEnumerator CoroutineExecute ()
		{
			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName (), 1f);
			}

			particle.Play ();
			tweenKiEffect.PlayForward ();
			GetComponent<AudioSource> ().Play ();

			yield return new WaitForSeconds (timeToTurnOnHitTrigger);

			TurnOnHitTrigger ();

			yield return new WaitForSeconds (timeToStopKiPower);

			particle.Stop ();
			tweenKiEffect.PlayReverse ();

			yield return new WaitForSeconds (2f);

			Destroy (this.gameObject);
		}

		public override void OnHitTriggerEnter (CharacterComponent otherCharacter)
		{
			if (otherCharacter.IsCharacterHostile (ownerCharacter)) {

				// Hostiles whose health is below the level's threshold are knocked down for the
				// level's duration, and all others for 0. With a threshold of 50, health 30 gets
				// the duration and health 60 gets 0.
				float knockdownTime = otherCharacter.GetHealth () < enemiesKiThreshold [level - 1] ? duration [level - 1] : 0f;
				CombatAnimationController.Instance.ApplyAttackHitEffects (OwnerController, otherCharacter.GetComponent<AbstractCharacterController> (), this, knockdownTime);
			}
		}
	}
}
