using UnityEngine;

/// <summary>
/// Full-path hashes of the animator states the controllers check, compared with
/// AnimatorStateInfo.fullPathHash.
/// </summary>
public static class ActionStateManager
{
    /// <summary>
    /// The death state of the base layer.
    /// </summary>
    public static readonly int DEATH = Animator.StringToHash("Base Layer.Death");
}
