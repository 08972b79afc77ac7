/*
 * Sends one DeltaDNA event with string parameters set in the inspector when the GameAction
 * activates, then completes it.
 */
using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/RecordAnalyticsGameAction")]
public class RecordAnalyticsGameAction : MonoBehaviour
{
    private GameAction gameAction;

    [SerializeField]
    private string analyticsEventName;
    [SerializeField]
    private EventParameter[] analyticsEventParameters;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        // Dictionary.Add throws on a repeated parameter name, so names must be unique; after a
        // throw Done is not reached.
        for (int i = 0; i < analyticsEventParameters.Length; i++)
        {
            parameters.Add(analyticsEventParameters[i].name, analyticsEventParameters[i].value);
        }

        // With no parameters configured, the event is sent without a parameter dictionary.
        if (parameters.Count > 0)
        {
            DDNA.Instance.RecordEvent(analyticsEventName, parameters);
        }
        else
        {
            DDNA.Instance.RecordEvent(analyticsEventName);
        }

        gameAction.Done();
    }

    [System.Serializable]
    private struct EventParameter
    {
        public string name;
        /// <summary>
        /// Values are always sent as strings.
        /// </summary>
        public string value;
    }
}
