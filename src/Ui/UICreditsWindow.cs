/*
 * Scrolls the credits content from its starting position toward a fixed end point while the window
 * is shown. Awake turns the inspector end offset into a position relative to the panel. Show
 * resumes the scroll, or restarts it if the last run had finished. Close hides the window and
 * stops the scroll.
 */
using UnityEngine;

namespace Ui
{
    public class UICreditsWindow : UIBaseWindow
    {
        [SerializeField]
        [Header("References")]
        private UIWidget containerContent;
        [SerializeField]
        UILabel labelCreditsText;

        [SerializeField][Header("Setup")]
        private ContentPieceStruct[] contentPieces;
        [SerializeField]
        private Vector3 scrollEndPosition;
        [SerializeField][Range(0.1f,10f)]
        private float scrollSpeed;

        bool updateOn;
        Vector3 contentStartPosition;

        private void Awake()
        {
            // scrollEndPosition is entered as an offset from the panel's position and is turned
            // into the absolute target here, once.
            scrollEndPosition += Panel.transform.position;
            // The start is stored before any scrolling, so Show can rewind to it.
            contentStartPosition = containerContent.transform.position;
        }

        public override void Initialize()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        public override void Show()
        {
            Activate();
            Panel.alpha = 1;
            EnableInteraction();           
            // Only a finished scroll is rewound; a window closed mid-scroll resumes from where it
            // stopped.
            if (containerContent.transform.position == scrollEndPosition)
            {
                containerContent.transform.position = contentStartPosition;
            }
            updateOn = true;
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
            updateOn = false;
        }

        void Update()
        {
            if (updateOn)
            {
                // MoveTowards advances at most scrollSpeed units per second and never passes the
                // target, so the content lands exactly on scrollEndPosition and the check below
                // ends the scroll.
                containerContent.transform.position = Vector3.MoveTowards( containerContent.transform.position, scrollEndPosition,  Time.deltaTime * scrollSpeed);

                if(containerContent.transform.position == scrollEndPosition)
                {
                    updateOn = false;
                    Debug.Log("[UICreditsWindow]"+ "Credits Animation Done");
                }
            }
        }

        //Content pieces for make the credits info screen, expandible to more categories and names
        [System.Serializable]
        struct ContentPieceStruct
        {
            public string headerName;
            public string[] peopleName;
        }
    }
}
