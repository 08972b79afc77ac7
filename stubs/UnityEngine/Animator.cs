// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>What the animator reports of its current state.</summary>
    public struct AnimatorStateInfo
    {
        public int tagHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == tagHash; }
    }

    /// <summary>Animation parameters by name or hash, as plain state; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private AnimatorStateInfo state;
        private float stateStartTime;
        private readonly Dictionary<int, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<int, List<StateMachineBehaviour>>();
        private readonly Dictionary<int, KeyValuePair<int, float>> stateDefinitions = new Dictionary<int, KeyValuePair<int, float>>();

        /// <summary>The stand-in's way to put a behaviour on a state, as the animator controller asset does.</summary>
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            List<StateMachineBehaviour> list;
            if (!stateBehaviours.TryGetValue(StringToHash(stateName), out list))
            {
                list = new List<StateMachineBehaviour>();
                stateBehaviours[StringToHash(stateName)] = list;
            }
            list.Add(behaviour);
        }

        public float speed { get; set; } = 1f;

        /// <summary>A fixed hash of the name (FNV-1a), the same on every run.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && v is bool b && b; }

        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v; return parameters.TryGetValue(id, out v) && v is float f ? f : 0f; }

        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { object v; return parameters.TryGetValue(id, out v) && v is int i ? i : 0; }

        /// <summary>A trigger stays set until it is reset.</summary>
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }

        /// <summary>
        /// The stand-in's animator controller asset, filled by the host or a test: a state's tag and clip
        /// length, as the asset holds them.
        /// </summary>
        public void DefineState(string stateName, string tag, float length)
        {
            stateDefinitions[StringToHash(stateName)] = new KeyValuePair<int, float>(tag == null ? 0 : StringToHash(tag), length);
        }

        /// <summary>
        /// Enters the state on the base layer at once, with the tag and clip length its definition gives;
        /// its normalized time then runs with Time.time, 0 to 1 over the clip. Leaving and entering call
        /// the states' behaviours.
        /// </summary>
        public void Play(string stateName)
        {
            List<StateMachineBehaviour> leaving;
            AnimatorStateInfo left = GetCurrentAnimatorStateInfo(0);
            if (stateBehaviours.TryGetValue(state.shortNameHash, out leaving))
            {
                foreach (StateMachineBehaviour b in leaving.ToArray()) b.OnStateExit(this, left, 0);
            }
            KeyValuePair<int, float> definition;
            stateDefinitions.TryGetValue(StringToHash(stateName), out definition);
            state.shortNameHash = StringToHash(stateName);
            state.fullPathHash = StringToHash("Base Layer." + stateName);
            state.tagHash = definition.Key;
            state.length = definition.Value;
            state.normalizedTime = 0f;
            stateStartTime = Time.time;
            List<StateMachineBehaviour> entering;
            if (stateBehaviours.TryGetValue(state.shortNameHash, out entering))
            {
                foreach (StateMachineBehaviour b in entering.ToArray()) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        /// <summary>Transitions are instant here, so no layer is ever in one.</summary>
        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = state;
            info.normalizedTime = state.length > 0f ? (Time.time - stateStartTime) / state.length : 0f;
            return info;
        }
    }
}
