/*
 * Drops a random number of mons at this object's position by asking the GameManager instance,
 * cached in Start, to create them.
 */
using UnityEngine;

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
        gameManager = GameManager.Instance;
	}
	
	// Update is called once per frame
	void Update()
    {
	}

    public void SpawnMon()
    {
        gameManager.CreateMons(transform.position, GetMonDropAmount());
    }

    public int GetMonDropAmount()
    {
        // The int overload of Random.Range excludes its maximum, hence the +1. The defaults give 1
        // to 10 inclusive.
        return Random.Range(minMonDropAmount, maxMonDropAmount + 1);
    }
}
