using System.Collections.Generic;

/// <summary>
/// The state that is saved between sessions: every listener of PersistenceManager writes its part
/// into it.
/// </summary>
[System.Serializable]
public class PersistenceStateData
{
	public List<string> ActiveEvents = new List<string>();
}
