// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A script on an animator state. The stand-in's Animator calls OnStateEnter and OnStateExit of the
    /// behaviours added to it (AddStateBehaviour) when Play enters or leaves a state.
    /// </summary>
    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
