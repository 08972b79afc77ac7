using UnityEngine;

namespace SpecialAttack
{
    /// <summary>
    /// A special attack of a character: its criteria (distance to the target, its position behind
    /// the target, a chance and a cooldown) decide when an attack becomes this one, and its hit is
    /// dealt by the melee weapon at the attack's hit time, dodgeable or not.
    /// </summary>
    public class SpecialAttackBase : MonoBehaviour
    {
        private static readonly int SpecialAttackTypeInt = Animator.StringToHash("SpecialAttackType");

        [SerializeField]
        private SpecialAttackType type;
        [SerializeField]
        private bool canBeDodged = true;

        [SerializeField, Header("Criteria")]
        private float minDistanceToTarget = 0f;
        [SerializeField]
        private float maxDistanceToTarget = 3f;
        /// <summary>
        /// Only from behind the target: more than 90 degrees off the way it faces.
        /// </summary>
        [SerializeField]
        private bool onlyFromBehindTarget;
        [SerializeField, Range(0f, 1f)]
        private float chance = 1f;
        [SerializeField]
        private float cooldown = 5f;

        private float lastUseTime = float.NegativeInfinity;

        public SpecialAttackType Type
        {
            get { return type; }
        }

        public bool CanBeDodged()
        {
            return canBeDodged;
        }

        /// <summary>
        /// Whether the attack of the character on the target can be this special attack now.
        /// </summary>
        public bool TestCriteria(AbstractCharacterController controller, CharacterComponent character, Transform target)
        {
            if (controller == null || character == null || target == null)
            {
                return false;
            }

            if (Time.time - lastUseTime < cooldown)
            {
                return false;
            }

            Vector3 toTarget = target.position - character.transform.position;
            float distance = toTarget.magnitude;
            if (distance < minDistanceToTarget || distance > maxDistanceToTarget)
            {
                return false;
            }

            if (onlyFromBehindTarget && Vector3.Angle(target.forward, -toTarget) <= 90f)
            {
                return false;
            }

            return Random.value <= chance;
        }

        /// <summary>
        /// Plays the special attack on the controller's animator and makes it the one its next hit
        /// is dealt with.
        /// </summary>
        public void StartAttack(AbstractCharacterController controller)
        {
            lastUseTime = Time.time;
            Animator animator = controller.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetInteger(SpecialAttackTypeInt, (int)type);
            }
            controller.SetPendingSpecialAttack(this);
        }
    }
}
