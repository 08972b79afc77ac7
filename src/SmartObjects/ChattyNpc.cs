using System;
using System.Collections;
using UnityEngine;

namespace SmartObjects
{
    /// <summary>
    /// A character of the level that talks when the player interacts with it through its smart
    /// object: it says its lines one after another, each for its time, over its head or, when
    /// IsExtended, in the HUD's dialogue box, turned to the player first when RotateToTalk. It talks
    /// again at an interaction only TimeToFreeTheInteraction seconds after it began.
    /// </summary>
    [RequireComponent(typeof(SmartObject))]
    [RequireComponent(typeof(CharacterComponent))]
    public class ChattyNpc : MonoBehaviour
    {
        [Serializable]
        public struct ChattyNpcLineStruct
        {
            public string text;
            public float time;
            /// <summary>
            /// The side of the dialogue box the speaker shows on, for the extended lines.
            /// </summary>
            public byte side;
        }

        [SerializeField]
        private ChattyNpcLineStruct[] lines;
        [SerializeField]
        private bool isExtended;
        [SerializeField]
        private float timeToFreeTheInteraction;
        [SerializeField]
        private bool rotateToTalk;

        private SmartObject smartObject;
        private CharacterComponent character;
        private bool wasInteracting;
        private float freeTime;

        public ChattyNpcLineStruct[] Lines
        {
            get { return lines; }
            set { lines = value; }
        }

        public bool IsExtended
        {
            get { return isExtended; }
            set { isExtended = value; }
        }

        public float TimeToFreeTheInteraction
        {
            get { return timeToFreeTheInteraction; }
            set { timeToFreeTheInteraction = value; }
        }

        public bool RotateToTalk
        {
            get { return rotateToTalk; }
            set { rotateToTalk = value; }
        }

        private void Awake()
        {
            smartObject = GetComponent<SmartObject>();
            character = GetComponent<CharacterComponent>();
        }

        /// <summary>
        /// Talks when an interaction begins, unless the last talk began less than
        /// TimeToFreeTheInteraction ago.
        /// </summary>
        private void Update()
        {
            bool interacting = smartObject.IsInteracting();
            if (interacting && !wasInteracting && Time.time >= freeTime && lines != null && lines.Length > 0)
            {
                freeTime = Time.time + timeToFreeTheInteraction;
                StartCoroutine(CoroutineTalk());
            }
            wasInteracting = interacting;
        }

        private IEnumerator CoroutineTalk()
        {
            if (rotateToTalk && PlayerController.Instance != null)
            {
                Vector3 toPlayer = PlayerController.Instance.transform.position - transform.position;
                toPlayer.y = 0;
                if (toPlayer.sqrMagnitude > 0)
                {
                    transform.rotation = Quaternion.LookRotation(toPlayer);
                }
            }

            HudManager.DialogLineStruct[] dialogLines = new HudManager.DialogLineStruct[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                dialogLines[i] = new HudManager.DialogLineStruct
                {
                    owner = character,
                    text = lines[i].text,
                    time = lines[i].time,
                    side = lines[i].side
                };
            }

            if (isExtended)
            {
                // The box keeps a line until it is advanced, so each is advanced at the end of its
                // time; the joysticks the box hides come back after the last one.
                HudManager.Instance.PlayExtendedDialog(dialogLines, false);
                for (int i = 0; i < dialogLines.Length; i++)
                {
                    yield return new WaitForSeconds(dialogLines[i].time);
                    HudManager.Instance.AdvanceExtendedDialog();
                }

                if (InputManager.Instance.VirtualJoysticksOn)
                {
                    InputManager.Instance.TurnVirtualJoysticksOn(true);
                }
            }
            else
            {
                // The speech bubble times its own lines; it is the caller's to destroy.
                UIHudSimpleDialogueComponent dialogue = HudManager.Instance.PlaySimpleDialog(dialogLines, true);
                while (!dialogue.IsFinished())
                {
                    yield return null;
                }
                Destroy(dialogue.gameObject);
            }
        }
    }
}
