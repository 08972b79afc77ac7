using System.Collections;
using UnityEngine;

/// <summary>
/// Single scene instance that plays sound effects at a place in the world on audio sources of its
/// own, taken in turn, so a sound plays on whatever happens to the object that asked for it.
/// </summary>
public class IndependentSFXPlayers : MonoBehaviour
{
    public static IndependentSFXPlayers Instance
    {
        get
        {
            return instance;
        }
    }
    private static IndependentSFXPlayers instance;

    /// <summary>
    /// How many sounds can play at once; a further one takes the source of the oldest.
    /// </summary>
    [SerializeField]
    private int playersCount = 4;

    private AudioSource[] players;
    private int nextPlayer;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged. The sources are made here, as children.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[IndependentSFXPlayers] IndependentSFXPlayers has multiple instances and it should have only one.", this);
        }

        players = new AudioSource[playersCount];
        for (int i = 0; i < playersCount; i++)
        {
            GameObject player = new GameObject("SFXPlayer" + i);
            player.transform.SetParent(transform, false);
            players[i] = player.AddComponent<AudioSource>();
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Plays the clip at the world position once delayTime seconds have passed.
    /// </summary>
    public void PlayAudioClip(AudioClip audioClip, Vector3 worldPosition, float delayTime)
    {
        AudioSource player = players[nextPlayer];
        nextPlayer = (nextPlayer + 1) % players.Length;
        StartCoroutine(PlayAfterDelay(player, audioClip, worldPosition, delayTime));
    }

    IEnumerator PlayAfterDelay(AudioSource player, AudioClip audioClip, Vector3 worldPosition, float delayTime)
    {
        if (delayTime > 0f)
        {
            yield return new WaitForSeconds(delayTime);
        }

        player.transform.position = worldPosition;
        player.clip = audioClip;
        player.Play();
    }
}
