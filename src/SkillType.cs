/// <summary>
/// Which of the player's powers a save holds as the chosen one.
/// </summary>
public enum SkillType
{
	None,
	Major,
	Minor
}
