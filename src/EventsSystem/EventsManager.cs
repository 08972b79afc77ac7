/*
 * Keeps a registry of game events with one EventData record per EventIdEnum value, each holding an
 * active flag and two callback chains, one for normal triggers and one for immediate replays.
 * Handlers subscribe through RegisterCallbackActionsFor. Gameplay calls TriggerEvent to fire the
 * normal chain and ActivateEvent to mark an event active. Active flags are saved and restored
 * through PersistenceManager. In Start, every active event has its immediate chain fired, so scene
 * objects reflect the restored progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EventsSystem
{
  public class EventData
  {
    public EventIdEnum id;
    public Action OnTriggerAction;
    public Action OnTriggerImmediateAction;
    public bool isActive;
  }

	public class EventsManager : MonoBehaviour
	{
		private static EventsManager instance;
		public static EventsManager Instance { get { return instance; } }

		private Dictionary<EventIdEnum, EventData> events;

		/// <summary>
		/// Only the first instance becomes the singleton. It fills the dictionary with every enum
		/// value up front, so later lookups by any EventIdEnum find a record. It also subscribes to
		/// PersistenceManager.Instance, which must already exist at this point.
		/// </summary>
		void Awake()
		{
			if(instance == null)
			{
				instance = this;

				PersistenceManager.Instance.OnWillSaveStateData += WillSaveDataPersistence;
				PersistenceManager.Instance.OnStateDataLoaded += StateDataLoaded;

				var eventIdEnums = (EventIdEnum[])Enum.GetValues(typeof(EventIdEnum));

				events = new Dictionary<EventIdEnum, EventData>(eventIdEnums.Length);

				for(var i = 0; i < eventIdEnums.Length; i++)
				{
					events.Add(eventIdEnums[i], new EventData(){ id = eventIdEnums[i] });
				}
			}
			else
			{
				Debug.LogWarning("[EventsManager] EventsManager has multiple instances and it should have only one.", this);
			}
		}

		void Start()
		{
			// A duplicate instance returns at once. The singleton replays active events once, and
			// handlers that registered in their own Awake receive that immediate call here.
			if(instance != this)
			{
				return;
			}

			foreach (KeyValuePair<EventIdEnum, EventData> item in events)
			{
				if(item.Value.isActive){
					TriggerEventImediate(item.Key);
				}
			}
		}

		public void OnDestroy()
		{
			if(instance == this)
			{
				instance = null;
			}

			if(PersistenceManager.Instance != null)
			{
				PersistenceManager.Instance.OnWillSaveStateData -= WillSaveDataPersistence;
				PersistenceManager.Instance.OnStateDataLoaded -= StateDataLoaded;
			}
		}

		public void RegisterCallbackActionsFor(EventIdEnum eventId, Action triggerAction, Action triggerImmediateAction)
		{
			if(triggerAction != null)
			{
				events[eventId].OnTriggerAction += triggerAction;
			}

			if(triggerImmediateAction != null)
			{
				events[eventId].OnTriggerImmediateAction += triggerImmediateAction;
			}
		}

		public void UnregisterCallbackActionsFor(EventIdEnum eventId, Action triggerAction, Action triggerImmediateAction)
		{
			if(triggerAction != null)
			{
				events[eventId].OnTriggerAction -= triggerAction;
			}

			if(triggerImmediateAction != null)
			{
				events[eventId].OnTriggerImmediateAction -= triggerImmediateAction;
			}
		}

		/// <summary>
		/// Only sets the flag. No callback runs until TriggerEvent is called or the next Start
		/// replay happens.
		/// </summary>
		public void ActivateEvent(EventIdEnum eventId)
		{
      events[eventId].isActive = true;
		}

		public void DeactivateEvent(EventIdEnum eventId)
		{
			events[eventId].isActive = false;
		}

		public void TriggerEvent(EventIdEnum eventId)
		{
			if(events[eventId].OnTriggerAction != null)
			{
				events[eventId].OnTriggerAction();
			}
		}

		public void TriggerEventImediate(EventIdEnum eventId)
		{
			if(events[eventId].OnTriggerImmediateAction != null)
			{
				events[eventId].OnTriggerImmediateAction();
			}
		}

    #region Persistence

    private void WillSaveDataPersistence(PersistenceStateData data)
    {
      foreach (KeyValuePair<EventIdEnum, EventData> item in events)
      {
        if(item.Value.isActive)
        {
          data.ActiveEvents.Add(EnumUtils.ParseToString(item.Value.id));
        }
      }
    }

    private void StateDataLoaded(PersistenceStateData data)
    {
      // Every flag is cleared before the loaded list is applied, so any event missing from the
      // save ends up inactive. For example, a save listing a single id leaves exactly that event
      // active.
      foreach (KeyValuePair<EventIdEnum, EventData> item in events)
      {
        item.Value.isActive = false;
      }

      for (var i = 0; i < data.ActiveEvents.Count; i++)
      {
        var eventId = EnumUtils.ParseEnum<EventIdEnum>(data.ActiveEvents[i]);
        events[eventId].isActive = true;
      }
    }
    #endregion
  }
}
