namespace Ui
{
    /// <summary>
    /// Debug window opened and closed from the HUD's hack button. It keeps track of whether it is
    /// open, so the button can toggle it.
    /// </summary>
    public class UIDebugWindow : UIBaseWindow
    {
        private bool open;

        /// <summary>
        /// True from Show until Close. It starts false, since Initialize leaves the window hidden.
        /// </summary>
        public bool isOpen
        {
            get { return open; }
        }

        /// <summary>
        /// Hidden state is the same as after Close: no input, fully transparent, then deactivated.
        /// </summary>
        public override void Initialize()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
            open = false;
        }

        public override void Show()
        {
            Activate();
            Panel.alpha = 1f;
            EnableInteraction();
            open = true;
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
            open = false;
        }
    }
}
