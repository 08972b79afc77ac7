/// <summary>
/// What a task asks the player to do.
/// </summary>
public enum TaskTypeEnum
{
	DefeatEnemies,
	CollectItems,
	ReachPlace
}

public enum TaskDifficultyEnum
{
	Easy,
	Normal,
	Hard
}
