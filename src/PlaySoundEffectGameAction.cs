/*
 * Plays a one-shot sound at a world position when its GameAction activates and completes at once,
 * without waiting for the clip to finish. It unsubscribes when destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
public class PlaySoundEffectGameAction : MonoBehaviour
{
    [SerializeField]
    private AudioClip audioClipToPlay;
    [SerializeField]
    private Transform soundPositionReference;
    [SerializeField]
    private float delayTime;

    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void OnDestroy()
    {
        if (gameAction != null)
        {
            gameAction.OnActivate -= ObjectOnActivated;
        }
    }

    private void ObjectOnActivated(GameAction obj)
    {
        if (audioClipToPlay != null)
        {
            // Without a position reference, the sound plays at the player's position.
            Vector3 worldPos = soundPositionReference != null ? soundPositionReference.position : PlayerController.Instance.transform.position;
            IndependentSFXPlayers.Instance.PlayAudioClip(audioClipToPlay, worldPos, delayTime);
        }
        else
        {
            // A missing clip only logs a warning, and the action still completes.
            Debug.LogWarning("[PlaySoundEffectGameAction] No audioClip is set on GameAction to play sound effect.", this);
        }

        gameAction.Done();
    }
}
