// Working replacement of the DeltaDNA analytics SDK, written for this project from its callers: not its code. Nothing goes over the network.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeltaDNA
{
    /// <summary>One recorded event: its name and a copy of its parameters (empty when none were given).</summary>
    public sealed class RecordedEvent
    {
        public string Name { get; }
        public IReadOnlyDictionary<string, object> Parameters { get; }

        internal RecordedEvent(string name, Dictionary<string, object> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public override string ToString()
        {
            return Name + " {" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }

    /// <summary>The analytics service: keeps every event in order and logs it; sends nothing.</summary>
    public class DDNA
    {
        private static DDNA instance;
        private readonly List<RecordedEvent> recorded = new List<RecordedEvent>();

        public static DDNA Instance
        {
            get
            {
                if (instance == null) instance = new DDNA();
                return instance;
            }
        }

        /// <summary>The events recorded since the start or the last Clear, oldest first.</summary>
        public IReadOnlyList<RecordedEvent> RecordedEvents { get { return recorded; } }

        public void RecordEvent(string eventName)
        {
            RecordEvent(eventName, null);
        }

        public void RecordEvent(string eventName, Dictionary<string, object> parameters)
        {
            var copy = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
            var e = new RecordedEvent(eventName, copy);
            recorded.Add(e);
            Debug.Log("[DDNA] " + e);
        }

        /// <summary>Forgets the recorded events (for tests).</summary>
        public void Clear() { recorded.Clear(); }
    }
}
