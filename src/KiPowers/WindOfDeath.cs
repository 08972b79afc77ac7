/*
 * Shows the HUD icon for one second, then after set delays arms the level's hit trigger, disarms
 * it and destroys itself. Hostile characters entering the trigger while it is on receive attack
 * hit effects.
 */
using System.Collections;
using UnityEngine;

namespace KiPowers
{
	public class WindOfDeath : KiPowerBase
	{
		[SerializeField, Header("WindOfDeath specifics")]
		private int[] knockBack;
		[SerializeField]
		private float timeToTurnOnHitTrigger;
		[SerializeField]
		private float timeToTurnOffHitTrigger;
		[SerializeField]
		private float timeToDestroyKiPower;



		public override void OnHitTriggerEnter (CharacterComponent otherCharacter)
		{
			if (otherCharacter.IsCharacterHostile (ownerCharacter)) {
				CombatAnimationController.Instance.ApplyAttackHitEffects (OwnerController, otherCharacter.GetComponent<AbstractCharacterController>(), this);
			}
		}

		override protected IEnumerator CoroutineExecute ()
		{
			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName (), 1f);
			}

			yield return new WaitForSeconds (timeToTurnOnHitTrigger);

			TurnOnHitTrigger ();

			// The trigger stays on for timeToTurnOffHitTrigger seconds, counted from when it was
			// switched on.
			yield return new WaitForSeconds (timeToTurnOffHitTrigger);

			TurnOffHitTrigger ();

			yield return new WaitForSeconds (timeToDestroyKiPower);

			Destroy (this.gameObject);
		}
	}
}
