/*
 * When the sibling GameAction activates, triggers the configured statistic and then completes the
 * action. The public property lets other code change which statistic fires, since
 * TriggerStatistics reads it at call time.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/TriggerStatisticsGameAction")]
public class TriggerStatisticsGameAction : MonoBehaviour 
{
	private GameAction gameAction;

	[SerializeField]StatisticsManager.StatisticTriggerType statisticToTrigger;

	public StatisticsManager.StatisticTriggerType StatisticToTrigger 
	{
		get { return statisticToTrigger; }
		set { statisticToTrigger = value; }
	} 

	private void TriggerStatistics()
	{
		StatisticsManager.Instance.TriggerStatistic(StatisticToTrigger);
	}

	private	void Awake()
	{
		this.gameAction = this.GetComponent<GameAction>();
	}
	
	private	void Start()
	{
		this.gameAction.OnActivate += new System.Action<GameAction>(this.ObjectOnActivated);
	}
	
	private	void ObjectOnActivated(GameAction obj)
	{
		TriggerStatistics();
		this.gameAction.Done();
	}

}
