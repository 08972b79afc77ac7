/*
 * Scene-wide single instance that maps each ki power id to its prefab, built in Awake from the
 * inspector list. Price, ki cost and sprite queries delegate to the prefab. InstantiateKiPower
 * clones a prefab, runs Setup and then AttachOwner on the copy, and returns it without executing
 * it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace KiPowers
{
	public class KiPowersManager : MonoBehaviour 
	{
		private static KiPowersManager instance;

		[System.Serializable]
		private struct KiPowerInspectorStruct
		{
			public KiPowerBase.IdEnum id;
			public KiPowerBase prefab;
		}

		[SerializeField]
		private KiPowerInspectorStruct[] kiPowersSetup;

		private Dictionary<KiPowerBase.IdEnum, KiPowerBase> kiPowersDictionary;
		public Dictionary<KiPowerBase.IdEnum, KiPowerBase> KiPowersDictionary {
			get {
				return kiPowersDictionary;
			}
		}

		public static KiPowersManager Instance { get { return instance; } }



		public void Awake ()
		{
			// The first instance registers; later ones only warn and leave their own dictionary
			// unset.
			if (instance == null) {
				instance = this;

				kiPowersDictionary = new Dictionary<KiPowerBase.IdEnum, KiPowerBase> ();
				System.Array.ForEach (kiPowersSetup, (element) => {
					// Dictionary.Add throws if the setup list repeats an id.
					kiPowersDictionary.Add (element.id, element.prefab);
				});
			}
			else {
				Debug.LogWarning ("[KiPowersManager] KiPowersManager has multiple instances and it should have only one.", this);
			}
		}

		public void OnDestroy ()
		{
			// Clearing only when this is the registered instance keeps a duplicate's destruction
			// from dropping the live one.
			if (instance == this) {
				instance = null;
			}
		}



		public int GetKiCost (KiPowerBase.IdEnum id, int atLevel)
		{
			// An id absent from the setup list throws KeyNotFoundException here and in the other
			// lookups.
			return kiPowersDictionary [id].GetKiCost (atLevel);
		}

		public int  GetPrice(KiPowerBase.IdEnum id)
		{
			return kiPowersDictionary [id].GetPrice ();
		}

		public int GetUpgradePrice(KiPowerBase.IdEnum id, int toLevel)
		{
			return kiPowersDictionary [id].GetUpgradePrice (toLevel);
		}

		public string GetActiveSpriteName (KiPowerBase.IdEnum id)
		{
			return kiPowersDictionary [id].GetActiveSpriteName ();
		}

		public GameObject InstantiateKiPower (KiPowerBase.IdEnum id, int level, GameObject owner)
		{
			GameObject instance = Instantiate (kiPowersDictionary [id].gameObject);

			instance.GetComponent<KiPowerBase> ().Setup (level);
			instance.GetComponent<KiPowerBase> ().AttachOwner (owner);

			return instance;
		}
	}

}
