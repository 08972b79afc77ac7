/*
 * Base for ki powers, holding serialized display info, per-level tables and the lifecycle a
 * spawned power follows. A power is expected to get Setup with a 1-based level, then AttachOwner,
 * then Execute, which starts the subclass coroutine only when an owner is set. Level selects
 * entries in every per-level array as index level - 1. Only the matching hit trigger survives
 * Setup, and subclasses switch it on and off and react to contacts through OnHitTriggerEnter.
 */
using System.Collections;
using UnityEngine;

namespace KiPowers
{
	[System.Serializable]
	public abstract class KiPowerBase : MonoBehaviour {

		public enum IdEnum
		{
			None,
			TigerSlice,
			Executioner,
			FallingLeafs,
			HundredSwords,
			KoiStrenght,
			WarShout,
			StrikeDown,
			FoxWits,
			WindOfDeath,
			DragonWrath,
			NoMind
		}

		[System.Serializable]
		public struct KiPowerDependence
		{
			public IdEnum id;
			public int level;
		}

		[SerializeField]
		private IdEnum id;
		[SerializeField, Header("Info")]
		private string name;
		[SerializeField, Multiline(10)]
		private string description;
		[SerializeField, Multiline]
		private string[] levelDescription;
		[SerializeField]
		private string activeSpriteName;
		[SerializeField]
		private string inactiveSpriteName;

		[SerializeField, Header("Data")]
		private int price;
		[SerializeField]
		private KiPowerDependence[] kiPowersDependence;
		[SerializeField]
		private bool isSingleDependency;
		[SerializeField]
		private int[] upgradePrice;
		[SerializeField]
		private int[] kiCost;
		[SerializeField]
		private float[] damage;
		[SerializeField]
		private KiPowerHitTrigger[] hitTriggers;
		[SerializeField]
		private float invokationTime;



		protected int level;
		protected GameObject owner;
		protected CharacterComponent ownerCharacter;
		protected AbstractCharacterController ownerController;



		public IdEnum Id {
			get {
				return id;
			}
		}

		public string Name {
			get {
				return name;
			}
		}

		public string Description {
			get {
				return description;
			}
		}

		public string[] LevelDescription {
			get {
				return levelDescription;
			}
		}

		public AbstractCharacterController OwnerController {
			get {
				return ownerController;
			}
		}

		public KiPowerDependence[] KiPowersDependence {
			get {
				return kiPowersDependence;
			}
		}

		public bool IsSingleDependency {
			get {
				return isSingleDependency;
			}
		}



		public abstract void OnHitTriggerEnter (CharacterComponent otherCharacter);



		/// <summary>
		/// Deactivates every hit trigger, then destroys all but the one at index level - 1 and
		/// nulls their slots. For example, level 2 with three triggers keeps only index 1, still
		/// inactive. Level must lie in 1 to hitTriggers.Length for TurnOnHitTrigger and
		/// TurnOffHitTrigger to find a trigger.
		/// </summary>
		public void Setup (int level)
		{
			this.level = level;

			for (int i = 0; i < hitTriggers.Length; i++) {

				hitTriggers [i].gameObject.SetActive (false);

				if (i != (level - 1)) {
					Destroy (hitTriggers [i].gameObject);
					hitTriggers [i] = null;
				}
			}
		}

		/// <summary>
		/// Caches the owner's character and controller and parents the power under the controller's
		/// holder, or under the owner with a warning. It then sits at that parent's origin with the
		/// owner's rotation. Overrides call the base first so the cached components exist.
		/// </summary>
		public virtual void AttachOwner (GameObject owner)
		{
			this.owner = owner;
			this.ownerCharacter = this.owner.GetComponent<CharacterComponent> ();
			this.ownerController = this.owner.GetComponent<AbstractCharacterController> ();

			if (ownerController.SpecialAttacksAndKiPowersHolder != null) {
				this.transform.parent = ownerController.SpecialAttacksAndKiPowersHolder;
			}
			else {
				Debug.LogWarning ("[KiPowerBase] SpecialAttacksAndKiPowersHolder is not assigned at character " + owner.name, owner);
				this.transform.parent = owner.transform;
			}

			this.transform.localPosition = Vector3.zero;
			this.transform.rotation = owner.transform.rotation;
		}

		abstract protected IEnumerator CoroutineExecute ();

		/// <summary>
		/// Subclasses read the cached owner components, so nothing starts before AttachOwner.
		/// </summary>
		public void Execute ()
		{
			if (owner != null) {
				StartCoroutine (CoroutineExecute ());
			}
		}

		public int GetPrice ()
		{
			return price;
		}

		/// <summary>
		/// Levels are 1-based: level 1 reads kiCost[0].
		/// </summary>
		public int GetKiCost (int atLevel)
		{
			return kiCost [atLevel - 1];
		}

		public int GetUpgradePrice (int toLevel)
		{
			return upgradePrice [toLevel - 1];
		}

		public string GetActiveSpriteName ()
		{
			return activeSpriteName;
		}

		public string GetInactiveSpriteName ()
		{
			return inactiveSpriteName;
		}

		/// <summary>
		/// The default is a flat per-level value, and an override may derive damage from the attack
		/// result instead.
		/// </summary>
		public virtual float GetDamage (CombatService.AttackResult attackResult)
		{
			return damage [level - 1];
		}

		public float GetInvokationTime ()
		{
			return invokationTime;
		}



		protected void TurnOnHitTrigger ()
		{
			hitTriggers [level - 1].gameObject.SetActive (true);
		}

		protected void TurnOffHitTrigger ()
		{
			hitTriggers [level - 1].gameObject.SetActive (false);
		}
	}
}
