using UnityEngine;

/// <summary>
/// Drops coins through the game manager at this object's position.
/// </summary>
public class SpawnObjects : MonoBehaviour
{
    GameManager gameManager;

    [SerializeField]
    int minMonDropAmount = 1;

    [SerializeField]
    int maxMonDropAmount = 10;

    // Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
	void Update()
    {
	}

    public void SpawnMon()
    {
        // Spawns at 1.2 times the world position, which moves the drop away from the world origin.
        gameManager.CreateMons(transform.position * 1.2f, GetMonDropAmount());
    }

    public int GetMonDropAmount()
    {
        return 5;
    }
}
