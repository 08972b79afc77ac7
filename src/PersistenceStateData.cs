using System.Collections.Generic;

/// <summary>
/// The state that is saved between sessions: every listener of PersistenceManager writes its part
/// into it.
/// </summary>
[System.Serializable]
public class PersistenceStateData
{
	public List<string> ActiveEvents = new List<string>();
	/// <summary>
	/// The progress of each world map point, as MapPointDomain.GeneratePersistenceData writes it.
	/// </summary>
	public List<PersistenceDictionary> MapPoints = new List<PersistenceDictionary>();
	/// <summary>
	/// The spawn position index of each game state, under the state's name.
	/// </summary>
	public PersistenceDictionary SpawnPositionIndexes = new PersistenceDictionary();
}

/// <summary>
/// A string dictionary in the form the JSON serializer keeps: its keys and its values in two lists.
/// </summary>
[System.Serializable]
public class PersistenceDictionary
{
	public List<string> Keys = new List<string>();
	public List<string> Values = new List<string>();

	public PersistenceDictionary()
	{
	}

	public PersistenceDictionary(Dictionary<string, string> dictionary)
	{
		Keys.AddRange(dictionary.Keys);
		Values.AddRange(dictionary.Values);
	}

	public Dictionary<string, string> ToDictionary()
	{
		var dictionary = new Dictionary<string, string>();
		for (int i = 0; i < Keys.Count && i < Values.Count; i++)
		{
			dictionary[Keys[i]] = Values[i];
		}
		return dictionary;
	}
}
