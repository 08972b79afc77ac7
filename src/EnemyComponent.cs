using System;
using UnityEngine;

/// <summary>
/// An enemy character: when it dies it raises OnDeathAction (gates and sequences wait on it) and
/// rewards the player with its mons and experience.
/// </summary>
public class EnemyComponent : CharacterComponent
{
    [SerializeField, Header("Reward")]
    private int monReward;
    [SerializeField]
    private int experienceReward;

    public Action OnDeathAction;

    protected override void OnHealthableDeath()
    {
        base.OnHealthableDeath();

        if (PlayerComponent.Instance != null)
        {
            if (monReward > 0)
            {
                PlayerComponent.Instance.AddMon(monReward);
            }
            if (experienceReward > 0)
            {
                PlayerComponent.Instance.AddExperience(experienceReward);
            }
        }

        if (OnDeathAction != null)
        {
            OnDeathAction();
        }
    }
}
