/*
 * Forwards trigger contacts from a hit collider to its ki power, passing on only living characters
 * that are EnemyComponent instances. The power decides what a hit does.
 */
using UnityEngine;

namespace KiPowers
{
	public class KiPowerHitTrigger : MonoBehaviour {

		[SerializeField]
		private KiPowerBase kiPower;



		public void Awake ()
		{
			if (kiPower == null) {
				Debug.LogWarning ("[KiPowerHitTrigger] kiPower not assigned!", this);
				kiPower = GetComponentInParent<KiPowerBase> ();
			}
		}

		public void OnTriggerEnter (Collider other)
		{
			CharacterComponent collideeCharacter = other.GetComponent<CharacterComponent> ();

			if(collideeCharacter != null && !collideeCharacter.IsDead() && collideeCharacter is EnemyComponent)
				kiPower.OnHitTriggerEnter (collideeCharacter);
		}
	}
}
