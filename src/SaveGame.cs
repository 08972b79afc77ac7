/// <summary>
/// Holds the values of a saved game in public fields: a level name and x, y, z position, a save
/// point index, counters, power and skill values, and input settings. maxKi and currentKi start at
/// 100.
/// </summary>
public class SaveGame
{
		public string LevelName;//0
		public float x;//1
		public float y;//2
		public float z;//3
		public bool returnToLastSavedPosition;//4
		public int savePointIndex;//5
		public int mon;//6
		public int koban;//7
		public float strikePower;//8
		public float maxKi = 100;
		public float currentKi = 100;
		public int skillsCount;
		public int majorPower;
		public int minorPower;
		public int level;
		public int xp;
		public string portal;
		public SkillType power;
		public bool tutorialDone;
		public string inputLayout;
		public bool buttonsHide;
}
