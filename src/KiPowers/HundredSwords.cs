/*
 * Runs a timed area power: on execute it shows the HUD icon for one second, shows the spectral
 * effect and plays audio, detaches the effect after a delay, arms the level's hit trigger after a
 * further delay, then destroys itself. Hostile characters entering the trigger get attack hit
 * effects.
 */
using System.Collections;
using UnityEngine;
using KiPowers;

namespace KiPowers
{
	public class HundredSwords : KiPowerBase 
	{
		
		[SerializeField, Header("HundredSwords specifics")]
		private GameObject spectralEffect;
		[SerializeField]
		private float timeToUnparentSpectral;
		[SerializeField]
		private float timeToTurnOnHitTrigger;
		[SerializeField]
		private float timeToDestroyKiPower;



		public void OnDestroy ()
		{
			// Once the spectral effect is detached, it no longer goes down with this object, so it
			// is destroyed here.
			Destroy (spectralEffect);
		}

		public override void OnHitTriggerEnter (CharacterComponent otherCharacter)
		{
			if (otherCharacter.IsCharacterHostile (ownerCharacter)) {
				CombatAnimationController.Instance.ApplyAttackHitEffects (OwnerController, otherCharacter.GetComponent<AbstractCharacterController> (), this);
			}
		}

		override protected IEnumerator CoroutineExecute ()
		{
			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName (), 1f);
			}

			spectralEffect.SetActive (true);
			GetComponent<AudioSource> ().Play ();

			yield return new WaitForSeconds (timeToUnparentSpectral);

			spectralEffect.transform.parent = null;

			yield return new WaitForSeconds (timeToTurnOnHitTrigger);

			TurnOnHitTrigger ();

			yield return new WaitForSeconds (timeToDestroyKiPower);

			Destroy (this.gameObject);
		}
	}

}
