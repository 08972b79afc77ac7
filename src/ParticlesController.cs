using UnityEngine;

/// <summary>
/// Single scene instance that creates the game's particle effects from the prefabs set for each
/// type in the inspector.
/// </summary>
public class ParticlesController : MonoBehaviour
{
    public static ParticlesController Instance
    {
        get
        {
            return instance;
        }
    }
    private static ParticlesController instance;

    public enum ParticleType
    {
        LEVELUP
    }

    /// <summary>
    /// The prefab of one particle type and how long one play of it lasts, in seconds.
    /// </summary>
    [System.Serializable]
    private struct ParticleData
    {
        public ParticleType type;
        public GameObject prefab;
        public float lifetime;
    }

    /// <summary>
    /// One entry per type; when a type appears twice, the first entry with a prefab is used.
    /// </summary>
    [SerializeField]
    private ParticleData[] particles;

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
            Debug.LogError("[ParticlesController] " + "ParticlesController has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it, so a duplicate being
    /// destroyed does not unset the real one.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Creates an active instance of the type's prefab at the origin, with no parent; the caller
    /// places it. With autoDestroy the instance destroys itself once its lifetime has passed;
    /// without it the caller owns the instance and can hide and show it again. Returns null, with
    /// an error, when no prefab is set for the type.
    /// </summary>
    public GameObject CreateParticle(ParticleType type, bool autoDestroy)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i].type == type && particles[i].prefab != null)
            {
                GameObject particle = Instantiate(particles[i].prefab);
                particle.transform.position = Vector3.zero;
                particle.SetActive(true);
                if (autoDestroy)
                {
                    Destroy(particle, particles[i].lifetime);
                }
                return particle;
            }
        }
        Debug.LogError("[ParticlesController] There is no particle prefab set for the type " + type, this);
        return null;
    }
}
