using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps, for each game state, the index of the spawn position its level starts the player at, and
/// places the player there when the level loads. The indexes are saved and loaded with the state,
/// so an index set for another level is there when that level loads.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    public static SpawnManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static SpawnManager instance;

    /// <summary>
    /// The spawn positions of this scene's level, by index.
    /// </summary>
    [SerializeField]
    private Transform[] spawnPositions;

    private Dictionary<GameState.STATE, int> spawnPositionIndexes = new Dictionary<GameState.STATE, int>();

    /// <summary>
    /// Subscribes through PersistenceManager.Instance, so the persistence manager wakes first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            PersistenceManager.Instance.OnWillSaveStateData += WillSaveStateData;
            PersistenceManager.Instance.OnStateDataLoaded += StateDataLoaded;
        }
        else
        {
            Debug.LogWarning("[SpawnManager] SpawnManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            if (PersistenceManager.Instance != null)
            {
                PersistenceManager.Instance.OnWillSaveStateData -= WillSaveStateData;
                PersistenceManager.Instance.OnStateDataLoaded -= StateDataLoaded;
            }
        }
    }

    /// <summary>
    /// Kept until the next save, which writes it.
    /// </summary>
    public void SetSpawnPositionIndex(GameState.STATE state, int index)
    {
        spawnPositionIndexes[state] = index;
    }

    /// <summary>
    /// Saves the state now, with the spawn positions set so far, without telling the player.
    /// </summary>
    public void SilentSaveSpawnPosition()
    {
        PersistenceManager.Instance.SaveStateData(null);
    }

    private void WillSaveStateData(PersistenceStateData data)
    {
        var indexes = new Dictionary<string, string>();
        foreach (KeyValuePair<GameState.STATE, int> item in spawnPositionIndexes)
        {
            indexes.Add(EnumUtils.ParseToString(item.Key), item.Value.ToString());
        }
        data.SpawnPositionIndexes = new PersistenceDictionary(indexes);
    }

    private void StateDataLoaded(PersistenceStateData data)
    {
        Dictionary<string, string> indexes = data.SpawnPositionIndexes.ToDictionary();
        foreach (string state in indexes.Keys)
        {
            spawnPositionIndexes[EnumUtils.ParseEnum<GameState.STATE>(state)] = DictionaryUtils.SafeCastSelectValue<int, string>(indexes, state);
        }

        // The player starts at the position stored for this level; a level with none keeps the player
        // where the scene puts it.
        int index;
        if (spawnPositionIndexes.TryGetValue(GameState.state, out index) && index < spawnPositions.Length)
        {
            PlayerController.Instance.transform.position = spawnPositions[index].position;
            PlayerController.Instance.transform.rotation = spawnPositions[index].rotation;
        }
    }
}
