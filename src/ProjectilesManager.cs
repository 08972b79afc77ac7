using System;
using UnityEngine;

/// <summary>
/// Single scene instance that makes the projectiles the long-range weapons launch, from the prefabs
/// set in the inspector, found by their id or their index.
/// </summary>
public class ProjectilesManager : MonoBehaviour
{
    [Serializable]
    private struct ProjectileEntry
    {
        public string id;
        public GameObject prefab;
    }

    public static ProjectilesManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static ProjectilesManager instance;

    [SerializeField]
    private ProjectileEntry[] projectiles;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[ProjectilesManager] ProjectilesManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// A new clone of the projectile with the id, or null (logged) when there is none.
    /// </summary>
    public GameObject InstantiateProjectile(string projectileId)
    {
        for (int i = 0; i < projectiles.Length; i++)
        {
            if (projectiles[i].id == projectileId)
            {
                return InstantiateProjectile(i);
            }
        }
        Debug.LogError("[ProjectilesManager] No projectile with id " + projectileId, this);
        return null;
    }

    /// <summary>
    /// A new clone of the projectile at the index, or null (logged) when it is out of range.
    /// </summary>
    public GameObject InstantiateProjectile(int projectileIndex)
    {
        if (projectiles == null || projectileIndex < 0 || projectileIndex >= projectiles.Length || projectiles[projectileIndex].prefab == null)
        {
            Debug.LogError("[ProjectilesManager] No projectile at index " + projectileIndex, this);
            return null;
        }
        return Instantiate(projectiles[projectileIndex].prefab);
    }
}
