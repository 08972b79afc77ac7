using UnityEngine;
namespace Ui
{
    /// <summary>
    /// The base class for a GUI window in the game.
    /// </summary>
    [RequireComponent(typeof(UIPanel))]
    public abstract class UIBaseWindow : MonoBehaviour
    {
        /// <summary>
        /// Initialize of the window behaviour. It is called automatically by the UIManager
        /// when a new method is added to it.(Awake)
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Shows the window to the player(make it appear on the screen).
        /// </summary>
        public abstract void Show();

        /// <summary>
        /// Closes the window to the player(make it disappear from the screen).
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// This is used to check for window interaction(like touch will be possible).
        /// </summary>
        public bool InteractionEnabled { get { return interactionEnabled; } }

        /// <summary>
        /// The panel component in this GameObject.
        /// <remarks>This cannot be null because of the RequireComponent attribute.</remarks>
        /// </summary>
        public UIPanel Panel
        {
            // The panel is looked up once and cached; RequireComponent keeps the component
            // present.
            get
            {
                if (panel == null)
                {
                    panel = GetComponent<UIPanel>();
                }
                return panel;
            }
        }

        /// <summary>
        /// Activate the object of this window in Unity UI Hierarchy.
        /// </summary>
        protected void Activate()
        {
            // The NGUI helper switches only this object's own active flag; the parents' active
            // states are left as they are.
            NGUITools.SetActiveSelf(gameObject, true);
        }

        /// <summary>
        /// Deactivate the object of this window in Unity UI Hierarchy.
        /// </summary>
        protected void Deactivate()
        {
            NGUITools.SetActiveSelf(gameObject, false);
        }

        /// <summary>
        /// Enables the interaction for this window(like touch will be possible).
        /// </summary>
        protected void EnableInteraction()
        {
            interactionEnabled = true;
        }

        /// <summary>
        /// Disables the interaction for this window(like touch will not be possible)
        /// </summary>
        protected void DisableInteraction()
        {
            interactionEnabled = false;
        }

        private UIPanel panel;
        /// <summary>
        /// Starts as false, so a window is not interactive until a subclass calls
        /// EnableInteraction.
        /// </summary>
        private bool interactionEnabled = false;
    }
}
