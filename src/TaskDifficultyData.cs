/*
 * Serializable per-difficulty settings of a task, filled in the Inspector and read-only to code:
 * the difficulty, a total step count and a target game state.
 */
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public class TaskDifficultyData
{
	[SerializeField]
	private TaskDifficultyEnum difficulty;
	public TaskDifficultyEnum Difficulty { get { return difficulty; } }
	
	[SerializeField]
	private int totalSteps;
	public int TotalSteps { get { return totalSteps; } }

	[SerializeField]
	private GameState.STATE targetGameState;
	public GameState.STATE TargetGameState{ get { return targetGameState; } }
}
