using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the player's progress on the world map: one map point per level, with its state, stars
/// and completions. It lives from the scene that first holds it on, so the progress survives the
/// loads between levels and the map.
/// </summary>
public class WorldMapManager : MonoBehaviour
{
    /// <summary>
    /// One line of a map point's dialogue: who says it and what.
    /// </summary>
    [Serializable]
    public struct DialogLineStruct
    {
        public string speaker;
        public string text;
    }

    public static WorldMapManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static WorldMapManager instance;

    /// <summary>
    /// The point that is open from the start; all the others start closed.
    /// </summary>
    [SerializeField]
    private GameState.STATE firstMapPoint = GameState.STATE.Level_A_AkoCastle;

    private Dictionary<GameState.STATE, MapPointDomain> mapPoints;

    /// <summary>
    /// The point SetNext named, opened by the next CompleteLevel.
    /// </summary>
    private bool hasNextMapPoint;
    private GameState.STATE nextMapPoint;

    /// <summary>
    /// One point for every game state but the menu, which holds the map itself.
    /// </summary>
    public Dictionary<GameState.STATE, MapPointDomain> MapPoints
    {
        get
        {
            return mapPoints;
        }
    }

    /// <summary>
    /// The first instance wins and is kept across scene loads; a later one, such as the one in a
    /// scene loaded again, is destroyed with its object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            CreateMapPoints();
        }
        else
        {
            Destroy(gameObject);
        }

        // The kept instance saves its progress with the persistence manager of each scene that
        // holds one, and takes it back when that manager loads, so that manager wakes first.
        if (PersistenceManager.Instance != null)
        {
            PersistenceManager.Instance.OnWillSaveStateData += instance.WillSaveStateData;
            PersistenceManager.Instance.OnStateDataLoaded += instance.StateDataLoaded;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void CreateMapPoints()
    {
        mapPoints = new Dictionary<GameState.STATE, MapPointDomain>();
        foreach (GameState.STATE state in Enum.GetValues(typeof(GameState.STATE)))
        {
            if (state != GameState.STATE.Menu)
            {
                MapPointDomain.MapPointState pointState = (state == firstMapPoint) ? MapPointDomain.MapPointState.Open : MapPointDomain.MapPointState.Closed;
                mapPoints.Add(state, new MapPointDomain(state, pointState, 0, false, false, false));
            }
        }
    }

    private void WillSaveStateData(PersistenceStateData data)
    {
        foreach (MapPointDomain mapPoint in mapPoints.Values)
        {
            data.MapPoints.Add(new PersistenceDictionary(mapPoint.GeneratePersistenceData()));
        }
    }

    /// <summary>
    /// Each saved point gives its progress back to the point of its game state; a point the save
    /// does not hold keeps its own.
    /// </summary>
    private void StateDataLoaded(PersistenceStateData data)
    {
        foreach (PersistenceDictionary savedMapPoint in data.MapPoints)
        {
            Dictionary<string, string> mapPointData = savedMapPoint.ToDictionary();
            MapPointDomain mapPoint;
            if (mapPoints.TryGetValue(DictionaryUtils.SafeCastSelectValue<GameState.STATE, string>(mapPointData, "gameState"), out mapPoint))
            {
                mapPoint.PopulatePersistenceData(mapPointData);
                Debug.Log("[WorldMapManager] " + mapPoint.GameState + ": " + mapPoint.MapPointStatePropertie + ", " + mapPoint.Stars + " stars, replay " + mapPoint.Replay + ".", this);
            }
        }
    }

    /// <summary>
    /// Records a completion of the level: one more replay, and the stars reached in this try added
    /// to those already held, which are never lost. The point stays open, and the point it makes
    /// available and the one named by SetNext are made available.
    /// </summary>
    public void CompleteLevel(GameState.STATE state, bool firstStarReached, bool secondStarReached, bool thirdStarReached)
    {
        MapPointDomain mapPoint;
        if (!mapPoints.TryGetValue(state, out mapPoint))
        {
            Debug.LogWarning("[WorldMapManager] There is no map point for " + state + " to complete.", this);
            return;
        }

        mapPoint.Replay++;
        mapPoint.FirstStarReached = mapPoint.FirstStarReached || firstStarReached;
        mapPoint.SecondStarReached = mapPoint.SecondStarReached || secondStarReached;
        mapPoint.ThirdStarReached = mapPoint.ThirdStarReached || thirdStarReached;
        mapPoint.MapPointStatePropertie = MapPointDomain.MapPointState.Open;

        if (mapPoint.MakeAvailableMapPoint != null)
        {
            MakeAvailableMapPointState(mapPoint.MakeAvailableMapPoint.GameState);
        }

        if (hasNextMapPoint)
        {
            hasNextMapPoint = false;
            MakeAvailableMapPointState(nextMapPoint);
        }
    }

    /// <summary>
    /// Opens a closed point, or locks it when it needs keys to unlock. An open or locked point is
    /// left as it is.
    /// </summary>
    public void MakeAvailableMapPointState(GameState.STATE state)
    {
        MapPointDomain mapPoint;
        if (!mapPoints.TryGetValue(state, out mapPoint))
        {
            Debug.LogWarning("[WorldMapManager] There is no map point for " + state + " to make available.", this);
            return;
        }

        if (mapPoint.MapPointStatePropertie == MapPointDomain.MapPointState.Closed)
        {
            mapPoint.MapPointStatePropertie = mapPoint.NeedKeysToUnlock ? MapPointDomain.MapPointState.Locked : MapPointDomain.MapPointState.Open;
        }
    }

    /// <summary>
    /// Names the point the story goes on to; the next CompleteLevel makes it available. A later
    /// call replaces an earlier one.
    /// </summary>
    public void SetNext(GameState.STATE state)
    {
        nextMapPoint = state;
        hasNextMapPoint = true;
    }

    /// <summary>
    /// The map is in the menu scene, so this goes back to the menu state and loads its scene.
    /// </summary>
    public void LoadWorldMapScene()
    {
        GameState.state = GameState.STATE.Menu;
        SceneManager.LoadScene(EnumUtils.ParseToString(GameState.state), LoadSceneMode.Single);
    }
}
