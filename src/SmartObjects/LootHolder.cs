using UnityEngine;

namespace SmartObjects
{
    /// <summary>
    /// A chest of the level with loot in it. It stays locked until Unlock; then it opens, and the
    /// player who steps into its trigger takes the loot into the backpack.
    /// </summary>
    public class LootHolder : MonoBehaviour
    {
        private static readonly int OpenBool = Animator.StringToHash("Open");

        [SerializeField]
        private Item[] loot;
        [SerializeField]
        private Animator animator;

        private bool unlocked;

        /// <summary>
        /// Unlocking an open holder again changes nothing.
        /// </summary>
        public void Unlock()
        {
            if (!unlocked)
            {
                unlocked = true;
                animator.SetBool(OpenBool, true);
                Debug.Log("[LootHolder] " + name + " is unlocked.", this);
            }
        }

        /// <summary>
        /// Stay, not Enter, so a player already standing there when the holder opens takes the loot
        /// too; the loot is taken once.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (unlocked && loot != null && other.tag == EnumUtils.ParseToString<Tags>(Tags.Player))
            {
                Backpack backpack = other.GetComponent<Backpack>();
                if (backpack != null)
                {
                    for (int i = 0; i < loot.Length; i++)
                    {
                        backpack.Pack(loot[i]);
                    }
                    loot = null;
                    Debug.Log("[LootHolder] The loot of " + name + " is taken.", this);
                }
            }
        }
    }
}
