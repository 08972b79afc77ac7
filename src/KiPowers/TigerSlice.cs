/*
 * Widens the owner's attack arc by the level's extra angle for the level's duration. While
 * attached, each parry-chance-over event from the owner's controller becomes a sweep that hits
 * other hostile characters in melee range. The handler is subscribed in AttachOwner and removed in
 * OnDestroy, so sweeps keep happening until the object is destroyed, including the two seconds
 * after the boost ends. Sweep damage is a share of the owner's current melee weapon damage.
 */
using System.Collections;
using UnityEngine;
using KiPowers;

namespace KiPowers
{
	public class TigerSlice : KiPowerBase {

		[SerializeField, Header("TigerSlice specifics")]
		private int[] duration;
		[SerializeField, Range(0.1f, 1f)]
		private float[] damagePercent;
		[SerializeField]
		private float[] extraAttackAngleRange;
		[SerializeField]
		private TweenAlphaComponent tweenKiEffect;



		public void OnDestroy ()
		{
			ownerController.OnParryChanceOver -= CharacterAttackParryChanceOver;
		}

		public override void OnHitTriggerEnter (CharacterComponent otherCharacter)
		{
		}

		public override void AttachOwner (GameObject owner)
		{
			base.AttachOwner (owner);
			ownerController.OnParryChanceOver += CharacterAttackParryChanceOver;
		}

		/// <summary>
		/// Collects colliders on the character layer within the wielder's melee range. It then
		/// applies hit effects to each hostile character inside the current attack direction's
		/// angle, skipping the owner and its locked target. Without a melee weapon nothing happens.
		/// </summary>
		private void CharacterAttackParryChanceOver ()
		{
			MeleeWeapon meleeWeapon = ownerCharacter.GetCurrentMeleeWeapon ();

			if (meleeWeapon != null) {

				Collider[] colliders = Physics.OverlapSphere (meleeWeapon.GetWielder ().transform.position, meleeWeapon.GetWielder ().GetMeleeAttackRange (), BushidoCollision.AllCharactersLayer);

				for (int i = 0; i < colliders.Length; i++) {

					CharacterComponent character = colliders [i].gameObject.GetComponent<CharacterComponent> ();

					if (character != null && ownerCharacter != character && ownerCharacter.LockTarget != character && character.IsCharacterHostile (ownerCharacter) && meleeWeapon.IsWithinAngleRangeOfCurrentAttackDirection (character.transform)) {
						CombatAnimationController.Instance.ApplyAttackHitEffects (OwnerController, character.GetComponent<AbstractCharacterController>(), this);
					}
				}
			}
		}

		public override float GetDamage (CombatService.AttackResult attackResult)
		{
			// For example, weapon damage 40 at level 1 with damagePercent 0.25 gives 10.
			return ownerCharacter.GetCurrentMeleeWeaponDamage(attackResult) * damagePercent [level - 1];
		}

		override protected IEnumerator CoroutineExecute ()
		{
			tweenKiEffect.PlayForward ();
			StartCoroutine (StopKiFxCoroutine ());

			ownerCharacter.ExtraAttackAngleRange += extraAttackAngleRange[level - 1];

			if (HudManager.Instance != null) {
				HudManager.Instance.CreateUiKipowerEffectActivated (GetActiveSpriteName(), duration [level - 1]);
			}

			yield return new WaitForSeconds (duration [level - 1]);

			ownerCharacter.ExtraAttackAngleRange -= extraAttackAngleRange[level - 1];

			yield return new WaitForSeconds (2f);

			Destroy (this.gameObject);
		}

		private IEnumerator StopKiFxCoroutine()
		{
			yield return new WaitForSeconds (3f);

			tweenKiEffect.PlayReverse ();
		}
	}

}
