using UnityEngine;

namespace SpecialAttack
{
    /// <summary>
    /// Holds a character's special attacks and picks one, the first whose criteria pass, when the
    /// character attacks.
    /// </summary>
    public class SpecialAttackController : MonoBehaviour
    {
        /// <summary>
        /// Tested in this order; when left empty, the special attacks under the character are used.
        /// </summary>
        [SerializeField]
        private SpecialAttackBase[] specialAttacks;

        private AbstractCharacterController controller;

        void Awake()
        {
            controller = GetComponent<AbstractCharacterController>();
            if (specialAttacks == null || specialAttacks.Length == 0)
            {
                specialAttacks = GetComponentsInChildren<SpecialAttackBase>();
            }
        }

        /// <summary>
        /// The type of the first special attack whose criteria pass for the character on the target,
        /// or NONE.
        /// </summary>
        public SpecialAttackType RunSpecialAttacksTestCriterias(AbstractCharacterController characterController, CharacterComponent character, Transform targetTransform)
        {
            for (int i = 0; i < specialAttacks.Length; i++)
            {
                if (specialAttacks[i] != null && specialAttacks[i].TestCriteria(characterController, character, targetTransform))
                {
                    return specialAttacks[i].Type;
                }
            }
            return SpecialAttackType.NONE;
        }

        /// <summary>
        /// Starts the special attack of the type, when the character has one.
        /// </summary>
        public void StartSpecialAttack(SpecialAttackType type)
        {
            for (int i = 0; i < specialAttacks.Length; i++)
            {
                if (specialAttacks[i] != null && specialAttacks[i].Type == type)
                {
                    specialAttacks[i].StartAttack(controller);
                    return;
                }
            }
            Debug.LogWarning("[SpecialAttackController] No special attack of type " + type + " on " + name, this);
        }
    }
}
