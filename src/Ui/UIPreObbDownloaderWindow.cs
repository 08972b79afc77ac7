/*
 * Drives a window shown before a download, with three subpanels: a popup message, a no-internet
 * notice and a download question. The window only toggles subpanels and sets the message text, and
 * the caller decides which one to show. CloseAllSubpanels hides all three so one can then be shown
 * alone. The retry, yes and no buttons forward to public callbacks, and an unset callback makes
 * the click do nothing.
 */
using UnityEngine;

namespace Ui
{
    public class UIPreObbDownloaderWindow : UIBaseWindow
    {
        [SerializeField] private UIPanel subpanelPopupMessage;
        [SerializeField] private UILabel labelPopupMessage;
        [SerializeField] private UIPanel subpanelNoInternetConnection;
        [SerializeField] private UIPanel subpanelWantToDownload;

        public System.Action OnInternetConnectionRetryClicked;
        public System.Action OnDownloadNoClicked;
        public System.Action OnDownloadYesClicked;

        /// <summary>
        /// Starts hidden and not clickable, matching the state Close leaves.
        /// </summary>
        public override void Initialize()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        public override void Show()
        {
            Activate();

            Panel.alpha = 1f;
            EnableInteraction();
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        /// <summary>
        /// Touches only the three subpanel GameObjects, not the main panel's alpha or interaction.
        /// </summary>
        public void CloseAllSubpanels()
        {
            this.subpanelNoInternetConnection.gameObject.SetActive(false);
            this.subpanelPopupMessage.gameObject.SetActive(false);
            this.subpanelWantToDownload.gameObject.SetActive(false);
        }

        public void ShowSubpanelPopupMessage()
        {
            this.subpanelPopupMessage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only sets the label; ShowSubpanelPopupMessage must still be called for the message to
        /// appear.
        /// </summary>
        public void SetPopupMessageText(string text)
        {
            this.labelPopupMessage.text = text;
        }

        public void CloseSubpanelPopupMessage()
        {
            this.subpanelPopupMessage.gameObject.SetActive(false);
        }

        public void ShowSubpanelWantToDownload()
        {
            this.subpanelWantToDownload.gameObject.SetActive(true);
        }

        public void ShowSubpanelNoInternetConnection()
        {
            this.subpanelNoInternetConnection.gameObject.SetActive(true);
        }

        public void InternetConnectionRetryClicked()
        {
            if (this.OnInternetConnectionRetryClicked != null)
            {
                this.OnInternetConnectionRetryClicked();
            }
        }

        public void DownloadNoClicked()
        {
            if (this.OnDownloadNoClicked != null)
            {
                this.OnDownloadNoClicked();
            }
        }

        public void DownloadYesClicked()
        {
            if (this.OnDownloadYesClicked != null)
            {
                this.OnDownloadYesClicked();
            }
        }
    }
}
