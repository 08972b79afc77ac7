/*
 * Serializable counter with an xp value per unit. Its total xp is cached and changes only when
 * CalculateTotalXp runs. The static helpers move a try's count one step toward a basis count and
 * compute the xp it earned.
 */
using UnityEngine;
using UnityEngine.Assertions;


[System.Serializable]
public class StatisticData
{
	[SerializeField]
	private string name;
	public string Name { get { return name; } set { name = value; } }

	[SerializeField]
	private int count;
	public int Count { get { return count; } set { count = value; } }

	[SerializeField]
	private int xpUnit;
	public int XpUnit { get { return xpUnit; } set { xpUnit = value; } }

	[SerializeField]
	[Disable]
	private int xpTotal;
	
	public void CalculateTotalXp() {
		// Example: XpUnit 10 and count 3 give 30. GetTotalXp returns this stored result until
		// CalculateTotalXp runs again.
		this.xpTotal = this.XpUnit * this.count;
	}

	public int GetTotalXp ()
	{
		return this.xpTotal;
	}

	public static int CrossStatisticsData(StatisticData basis, StatisticData authenticated, StatisticData newTry) {
		// Adds at most one to newTry, only while it is below basis, and raises authenticated to
		// match. For example, basis 5, newTry 3 and authenticated 3 become newTry 4 and
		// authenticated 4. Returns basis XpUnit in every case.
		if(newTry.Count < basis.Count) {
			newTry.Count++;
			if(newTry.Count > authenticated.Count) {
				authenticated.Count = newTry.Count;
			}
		}
		return basis.XpUnit;
	}

	public static int TotalGainedXpOnNewTry (StatisticData basis, StatisticData newTry)
	{
		// Example: newTry count 4 with basis xpUnit 10 gives 40.
		return newTry.Count * basis.xpUnit;
	}

}
