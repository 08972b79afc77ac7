/*
 * Pairs a ki power id with a level that the inspector limits to 1 through 5.
 */
using UnityEngine;
using KiPowers;

namespace KiPowers
{
	[System.Serializable]
	public class MyKiPowerStruct
	{
		public KiPowerBase.IdEnum id;
		[Range (1, 5)]
		public int level;
	}
}
