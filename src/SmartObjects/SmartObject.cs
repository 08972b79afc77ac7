using UnityEngine;

namespace SmartObjects
{
    /// <summary>
    /// An object of the level the player interacts with: the player walks up to its interaction
    /// point, plays the interaction animation for the interaction time, and the object counts as
    /// interacting all that while. While the player is near and not interacting, an icon over it
    /// can be tapped to start the interaction.
    /// </summary>
    public class SmartObject : MonoBehaviour
    {
        [SerializeField]
        private Transform interactionPoint;
        [SerializeField]
        private float interactionDistance = 1.0f;
        [SerializeField]
        private InteractionType interactionType;
        [SerializeField]
        private float interactionTime = 1.0f;

        [Header("Icon")]
        [SerializeField]
        private bool showIcon = true;
        [SerializeField]
        private Transform iconPivot;
        [SerializeField]
        private float iconShowDistance = 4.0f;

        private SmartObjectsInteractor currentInteractor;
        private UISmartObjectIcon icon;

        /// <summary>
        /// Where the interactor stands to interact: the interaction point, or the object itself.
        /// </summary>
        public Vector3 InteractionPosition
        {
            get { return (interactionPoint != null) ? interactionPoint.position : transform.position; }
        }

        public float InteractionDistance
        {
            get { return interactionDistance; }
        }

        public InteractionType InteractionType
        {
            get { return interactionType; }
        }

        public float InteractionTime
        {
            get { return interactionTime; }
        }

        public bool IsInteracting()
        {
            return currentInteractor != null;
        }

        /// <summary>
        /// Only one interactor at a time: a second one is refused.
        /// </summary>
        public bool StartInteraction(SmartObjectsInteractor interactor)
        {
            bool started = false;
            if (currentInteractor == null)
            {
                currentInteractor = interactor;
                started = true;
            }
            return started;
        }

        public void StopInteraction(SmartObjectsInteractor interactor)
        {
            if (currentInteractor == interactor)
            {
                currentInteractor = null;
            }
        }

        private void Start()
        {
            if (showIcon && HudManager.Instance != null)
            {
                icon = HudManager.Instance.CreateUiSmartObjectIcon();
                if (icon != null)
                {
                    icon.SetTargetToFollow((iconPivot != null) ? iconPivot : transform);
                    icon.OnIconClick = OnIconClick;
                    icon.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The icon shows only while the player is alive, near and nobody interacts.
        /// </summary>
        private void Update()
        {
            if (icon != null)
            {
                bool show = false;
                if (!IsInteracting() && PlayerController.Instance != null && !PlayerController.Instance.GetCharacterComponent().IsDead())
                {
                    float distance = Vector3.Distance(PlayerController.Instance.transform.position, transform.position);
                    show = distance <= iconShowDistance;
                }

                if (icon.gameObject.activeSelf != show)
                {
                    icon.gameObject.SetActive(show);
                }
            }
        }

        private void OnIconClick()
        {
            if (PlayerController.Instance != null)
            {
                SmartObjectsInteractor interactor = PlayerController.Instance.GetComponent<SmartObjectsInteractor>();
                if (interactor != null)
                {
                    interactor.SetSmartObjectToInteract(this);
                }
            }
        }

        private void OnDestroy()
        {
            if (icon != null)
            {
                Destroy(icon.gameObject);
            }
        }
    }
}
