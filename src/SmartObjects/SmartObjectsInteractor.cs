using System.Collections;
using UnityEngine;

namespace SmartObjects
{
    /// <summary>
    /// On a character, the player as a rule: given an object to interact with, it walks the
    /// character up to the object's interaction point, then plays the interaction animation for the
    /// object's interaction time. Moving the character by hand before arriving drops the object.
    /// </summary>
    [RequireComponent(typeof(AbstractCharacterController))]
    public class SmartObjectsInteractor : MonoBehaviour
    {
        private AbstractCharacterController controller;
        private SmartObject smartObjectToInteract;
        private SmartObject interactingSmartObject;

        public bool IsInteracting
        {
            get { return interactingSmartObject != null; }
        }

        private void Awake()
        {
            controller = GetComponent<AbstractCharacterController>();
        }

        /// <summary>
        /// Replaces any object not yet reached; an interaction already playing goes on to its end.
        /// </summary>
        public void SetSmartObjectToInteract(SmartObject smartObject)
        {
            if (interactingSmartObject == null)
            {
                smartObjectToInteract = smartObject;
                if (smartObject != null && !IsCloseEnough(smartObject))
                {
                    controller.AutoMove(smartObject.InteractionPosition);
                }
            }
        }

        public void CleanSmartObjectToInteract()
        {
            smartObjectToInteract = null;
        }

        /// <summary>
        /// Starts the interaction as soon as the character reaches the object and the object is
        /// free.
        /// </summary>
        private void FixedUpdate()
        {
            if (smartObjectToInteract != null && interactingSmartObject == null && IsCloseEnough(smartObjectToInteract))
            {
                if (smartObjectToInteract.StartInteraction(this))
                {
                    interactingSmartObject = smartObjectToInteract;
                    smartObjectToInteract = null;
                    StartCoroutine(CoroutineInteract(interactingSmartObject));
                }
            }
        }

        private IEnumerator CoroutineInteract(SmartObject smartObject)
        {
            controller.StopMovement();
            controller.PlayInteractionAnimation(smartObject.InteractionType);

            yield return new WaitForSeconds(smartObject.InteractionTime);

            controller.StopInteractionAnimation();
            smartObject.StopInteraction(this);
            interactingSmartObject = null;
        }

        /// <summary>
        /// Measured on the ground plane, so the interaction point's height does not count.
        /// </summary>
        private bool IsCloseEnough(SmartObject smartObject)
        {
            Vector3 toObject = smartObject.InteractionPosition - transform.position;
            toObject.y = 0;
            return toObject.magnitude <= smartObject.InteractionDistance;
        }

        /// <summary>
        /// A character destroyed mid interaction frees the object.
        /// </summary>
        private void OnDestroy()
        {
            if (interactingSmartObject != null)
            {
                interactingSmartObject.StopInteraction(this);
            }
        }
    }
}
