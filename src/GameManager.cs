using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene instance that holds the gameplay state (running, cinematic, the player's
/// interaction, pause), runs the custom update timers and drops the mons.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameplayState
    {
        RUNNING,
        CINEMATIC,
        PLAYER_ON_INTERACTION,
        PAUSE
    }

    /// <summary>
    /// A timer made by createCustomUpdate: it calls back with its id once its time has passed, and
    /// again every time after that when it repeats.
    /// </summary>
    private class CustomUpdate
    {
        public string id;
        public float time;
        public float elapsed;
        public bool repeat;
        public Action<string> callback;
    }

    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static GameManager instance;

    /// <summary>
    /// Kept static so the state and the timers can be asked for and made before the manager wakes,
    /// and by scripts that hold no reference to it.
    /// </summary>
    private static GameplayState gameplayState = GameplayState.RUNNING;
    private static List<CustomUpdate> customUpdates = new List<CustomUpdate>();

    [SerializeField]
    private GameObject monPrefab;

    /// <summary>
    /// The state to go back to when a cinematic or an interaction ends.
    /// </summary>
    private GameplayState stateBeforeCinematic = GameplayState.RUNNING;
    private GameplayState stateBeforeInteraction = GameplayState.RUNNING;
    private GameplayState stateBeforePause = GameplayState.RUNNING;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged. A new level starts running.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            gameplayState = GameplayState.RUNNING;
        }
        else
        {
            Debug.LogError("[GameManager] GameManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it. The timers of the
    /// level go with it.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            customUpdates.Clear();
        }
    }

    public static GameplayState GetGameplayState()
    {
        return gameplayState;
    }

    /// <summary>
    /// Remembers the state the cinematic interrupts, so StopCinematic returns to it. A second start
    /// while one runs keeps the first remembered state.
    /// </summary>
    public void StartCinematic()
    {
        if (gameplayState != GameplayState.CINEMATIC)
        {
            stateBeforeCinematic = gameplayState;
            gameplayState = GameplayState.CINEMATIC;
        }
    }

    public void StopCinematic()
    {
        if (gameplayState == GameplayState.CINEMATIC)
        {
            gameplayState = stateBeforeCinematic;
        }
    }

    /// <summary>
    /// An interaction only starts from the running state; a cinematic or the pause is left as it is.
    /// </summary>
    public void StartInteraction()
    {
        if (gameplayState == GameplayState.RUNNING)
        {
            stateBeforeInteraction = gameplayState;
            gameplayState = GameplayState.PLAYER_ON_INTERACTION;
        }
    }

    public void StopInteraction()
    {
        if (gameplayState == GameplayState.PLAYER_ON_INTERACTION)
        {
            gameplayState = stateBeforeInteraction;
        }
    }

    /// <summary>
    /// Remembers the state the pause interrupts, so StopPause returns to it.
    /// </summary>
    public void StartPause()
    {
        if (gameplayState != GameplayState.PAUSE)
        {
            stateBeforePause = gameplayState;
            gameplayState = GameplayState.PAUSE;
        }
    }

    public void StopPause()
    {
        if (gameplayState == GameplayState.PAUSE)
        {
            gameplayState = stateBeforePause;
        }
    }

    /// <summary>
    /// Registers a timer that calls back with its id after time seconds, once or, with repeat, every
    /// time seconds until deleteCustomUpdate. Without an id a new one is made. Returns the id.
    /// </summary>
    public static string createCustomUpdate(float time, Action<string> callback, bool repeat = false, string id = null)
    {
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString();
        }

        CustomUpdate customUpdate = new CustomUpdate();
        customUpdate.id = id;
        customUpdate.time = time;
        customUpdate.elapsed = 0f;
        customUpdate.repeat = repeat;
        customUpdate.callback = callback;
        customUpdates.Add(customUpdate);

        return id;
    }

    /// <summary>
    /// Removes the timers with that id; with all false only the first one found is removed.
    /// </summary>
    public static void deleteCustomUpdate(string id, bool all = true)
    {
        for (int i = 0; i < customUpdates.Count; i++)
        {
            if (customUpdates[i].id == id)
            {
                customUpdates.RemoveAt(i);
                i--;
                if (!all)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Advances every timer by the frame time. A timer whose time has come calls back; a single-shot
    /// one is removed before its callback runs, so a callback may register new timers freely.
    /// </summary>
    void Update()
    {
        CustomUpdate[] current = customUpdates.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            CustomUpdate customUpdate = current[i];
            if (!customUpdates.Contains(customUpdate))
            {
                continue;
            }

            customUpdate.elapsed += Time.deltaTime;
            if (customUpdate.elapsed >= customUpdate.time)
            {
                if (customUpdate.repeat)
                {
                    customUpdate.elapsed -= customUpdate.time;
                }
                else
                {
                    customUpdates.Remove(customUpdate);
                }

                if (customUpdate.callback != null)
                {
                    customUpdate.callback(customUpdate.id);
                }
            }
        }
    }

    /// <summary>
    /// Drops quantity mons around the position, one clone of the mon prefab each, spread on a
    /// circle of one unit.
    /// </summary>
    public void CreateMons(Vector3 position, int quantity)
    {
        if (monPrefab == null)
        {
            Debug.LogWarning("[GameManager] No mon prefab assigned.", this);
            return;
        }

        for (int i = 0; i < quantity; i++)
        {
            float angle = (360f / quantity) * i * Mathf.Deg2Rad;
            Vector3 offset = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
            GameObject mon = Instantiate(monPrefab);
            mon.transform.position = position + offset;
        }
    }
}
