/*
 * Holds one world-map point: its inspector-set data (title, subtitle, description, dialogue, key
 * requirement and neighbouring points) and its runtime progress (open, locked or closed state,
 * replay count and three star flags). Neighbouring points set in the inspector are exposed as a
 * list, and also as a dictionary keyed by each neighbour's GameState that is built on first
 * access. GeneratePersistenceData saves progress as a string dictionary, and
 * PopulatePersistenceData reads it back using the same key strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapPointDomain : MonoBehaviour
{
    /// <summary>
    /// Progress state of the point, held in mapPointState and saved through
    /// EnumUtils.ParseToString.
    /// </summary>
    public enum MapPointState
    {
        Open,
        Locked,
        Closed
    }

    [Header("Main Setup:")]
    [SerializeField]
    private GameState.STATE gameState;

    [SerializeField]
    private bool needKeysToUnlock;

    /// <summary>
    /// Neighbouring points; each must have a distinct GameState, because Links uses it as the
    /// dictionary key.
    /// </summary>
    [SerializeField]
    private List<MapPointDomain> inspectorLinks;

    [Space(10), SerializeField]
    private MapPointDomain storylineLink;

    [SerializeField]
    private MapPointDomain makeAvailableMapPoint;

    [SerializeField, Header("Main Setup:")]
    private string title;

    [SerializeField]
    private string subtitle;

    [SerializeField, Multiline(10)]
    private string description;

    [Header("Index used in the linear search.:"), SerializeField]
    private int indexForLinearSearch;

    [SerializeField, Header("World Map Dialogue")]
    private WorldMapManager.DialogLineStruct[] dialogue;

    /// <summary>
    /// Runtime progress fields carry no SerializeField, so Unity does not store them; they persist
    /// only through the two persistence methods.
    /// </summary>
    private MapPointState mapPointState;

    private bool firstStarReached;

    private bool secondStarReached;

    private bool thirdStarReached;

    private int replay;

    /// <summary>
    /// Cache filled by the Links getter; it stays null until Links is first read.
    /// </summary>
    Dictionary<GameState.STATE, MapPointDomain> links;

    /// <summary>
    /// Sets identity and progress fields directly, while the inspector-only fields keep their
    /// defaults.
    /// </summary>
    public MapPointDomain(GameState.STATE gameState, MapPointState state, int replay, bool firstStarReached, bool secondStarReached, bool thirdStarReached)
    {
        this.gameState = gameState;
        this.mapPointState = state;
        this.replay = replay;
        this.firstStarReached = firstStarReached;
        this.secondStarReached = secondStarReached;
        this.thirdStarReached = thirdStarReached;
    }

    public List<MapPointDomain> InspectorLinks
    {
        get
        {
            return inspectorLinks;
        }
    }

    public Dictionary<GameState.STATE, MapPointDomain> Links
    {
        get
        {
            // Built only once, so later changes to inspectorLinks are not reflected.
            // Dictionary.Add throws ArgumentException if two linked points share a GameState.
            if (links is null)
            {
                links = new Dictionary<GameState.STATE, MapPointDomain>();
                inspectorLinks.ForEach(item => links.Add(item.GameState, item));
            }
            return links;
        }
    }

    public GameState.STATE GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
        }
    }

    public MapPointDomain StorylineLink
    {
        get
        {
            return storylineLink;
        }
    }

    public string Title
    {
        get
        {
            return title;
        }
    }

    public string Subtitle
    {
        get
        {
            return subtitle;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
    }

    public int IndexForLinearSearch
    {
        get
        {
            return indexForLinearSearch;
        }
    }

    public int Replay
    {
        get
        {
            return replay;
        }
        set
        {
            replay = value;
        }
    }

    /// <summary>
    /// Counts the set star flags, giving 0 to 3; for example, with the first and third reached and
    /// the second not, it returns 2.
    /// </summary>
    public int Stars
    {
        get
        {
            int stars = 0;
            if (firstStarReached)
            {
                stars++;
            }
            if (secondStarReached)
            {
                stars++;
            }
            if (thirdStarReached)
            {
                stars++;
            }
            return stars;
        }
    }

    public bool NeedKeysToUnlock
    {
        get
        {
            return needKeysToUnlock;
        }
    }

    public MapPointState MapPointStatePropertie
    {
        get
        {
            return mapPointState;
        }
        set
        {
            mapPointState = value;
        }
    }

    public MapPointDomain MakeAvailableMapPoint
    {
        get
        {
            return makeAvailableMapPoint;
        }
    }

    public bool FirstStarReached
    {
        get
        {
            return firstStarReached;
        }
        set
        {
            firstStarReached = value;
        }
    }

    public bool SecondStarReached
    {
        get
        {
            return secondStarReached;
        }
        set
        {
            secondStarReached = value;
        }
    }

    public bool ThirdStarReached
    {
        get
        {
            return thirdStarReached;
        }
        set
        {
            thirdStarReached = value;
        }
    }

    public WorldMapManager.DialogLineStruct[] Dialogue
    {
        get
        {
            return dialogue;
        }
        set
        {
            dialogue = value;
        }
    }

    /// <summary>
    /// Every value is a string: the enums go through EnumUtils.ParseToString, and the int and bools
    /// through ToString. The keys must stay identical to those read in PopulatePersistenceData,
    /// including "fristStarReached", or the saved values will not load.
    /// </summary>
    public Dictionary<string, string> GeneratePersistenceData()
    {
        return new Dictionary<string, string>()
        {
            {"gameState", EnumUtils.ParseToString(gameState) },
            {"mapPointState", EnumUtils.ParseToString(this.mapPointState) },
            {"replay", this.replay.ToString() },
            {"fristStarReached", this.firstStarReached.ToString() },
            {"secondStarReached", this.secondStarReached.ToString() },
            {"thirdStarReached", this.thirdStarReached.ToString() }
        };
    }

    /// <summary>
    /// Restores every saved field except gameState, which GeneratePersistenceData writes but this
    /// method leaves as set in the inspector or constructor. Each string is converted back by
    /// DictionaryUtils.SafeCastSelectValue.
    /// </summary>
    public void PopulatePersistenceData(Dictionary<string, string> data)
    {
        this.mapPointState = DictionaryUtils.SafeCastSelectValue<MapPointState, string>(data, "mapPointState");
        this.replay = DictionaryUtils.SafeCastSelectValue<int, string>(data, "replay");
        this.firstStarReached = DictionaryUtils.SafeCastSelectValue<bool, string>(data, "fristStarReached");
        this.secondStarReached = DictionaryUtils.SafeCastSelectValue<bool, string>(data, "secondStarReached");
        this.thirdStarReached = DictionaryUtils.SafeCastSelectValue<bool, string>(data, "thirdStarReached");
    }
}
