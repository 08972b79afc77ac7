/*
 * Serializable task definition filled in the Inspector. Code can only read its type and difficulty
 * list, while the description can also be changed through its property.
 */
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public class TaskData
{
	[SerializeField]
	private TaskTypeEnum type;
	public TaskTypeEnum Type { get { return type; } }

	[SerializeField]
	private string description;
	
	public string Description { get { return description; } set { description = value; } }
	
	[SerializeField]
	private TaskDifficultyData[] difficultyDatas;
	public TaskDifficultyData[] DifficultyDatas { get { return difficultyDatas; } }

}
