using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves the scene's state to a file under Application.persistentDataPath and reads it back when
/// the scene starts. Listeners fill the data on OnWillSaveStateData and apply it on
/// OnStateDataLoaded.
/// </summary>
public class PersistenceManager : MonoBehaviour
{
	private const string FILE_NAME = "state.json";

	private static PersistenceManager instance;
	public static PersistenceManager Instance { get { return instance; } }

	public event Action<PersistenceStateData> OnWillSaveStateData;
	public event Action<PersistenceStateData> OnStateDataLoaded;

	private string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	/// <summary>
	/// Must run before the Awake of its listeners, which subscribe through Instance.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.LogWarning("[PersistenceManager] PersistenceManager has multiple instances and it should have only one.", this);
		}
	}

	/// <summary>
	/// Loads before the listeners' Start, so EventsManager replays the loaded events.
	/// </summary>
	void Start()
	{
		if (instance == this)
		{
			LoadStateData();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void SaveStateData(Action callback = null)
	{
		var data = new PersistenceStateData();

		if (OnWillSaveStateData != null)
		{
			OnWillSaveStateData(data);
		}

		File.WriteAllText(FilePath, JsonUtility.ToJson(data));
		Debug.Log("[PersistenceManager] State saved with " + data.ActiveEvents.Count + " active events.");

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Deletes the save file, so the scenes loaded next keep their start state.
	/// </summary>
	public void ClearStateData()
	{
		File.Delete(FilePath);
		Debug.Log("[PersistenceManager] State cleared.");
	}

	/// <summary>
	/// With no save file there is nothing to hand on, and the listeners keep their start state.
	/// </summary>
	private void LoadStateData()
	{
		if (!File.Exists(FilePath))
		{
			return;
		}

		var data = JsonUtility.FromJson<PersistenceStateData>(File.ReadAllText(FilePath));
		Debug.Log("[PersistenceManager] State loaded with " + data.ActiveEvents.Count + " active events.");

		if (OnStateDataLoaded != null)
		{
			OnStateDataLoaded(data);
		}
	}
}
