using UnityEngine;

/// <summary>
/// This class identifies when the praying animation has ended
/// </summary>
public class PrayingAnimatorState : StateMachineBehaviour
{
	private AbstractCharacterController characterController;
    #region StateMachineBehaviour Method

	/// <summary>
	/// The controller is looked up lazily once and cached; exiting any state this behaviour is
	/// attached to raises the praying-end callback, if one is assigned.
	/// </summary>
	public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
		if( characterController == null )
		{
			characterController = animator.GetComponent<AbstractCharacterController>();
		}

        // invokes the praying animation end action
		if( characterController != null && characterController.OnPrayingAnimationEnd != null )
        {
			characterController.OnPrayingAnimationEnd();
        }
    }

    #endregion
}
