using UnityEngine;

/// <summary>
/// Health of anything that can be hurt: it starts full, is clamped between zero and the maximum and
/// raises OnDeath once when it reaches zero. With LockHealthAtMinValue it never drops below
/// HealthLockMinValue, so a scripted fight can keep a character alive.
/// </summary>
public class Healthable : MonoBehaviour
{
    [SerializeField]
    private float maxHealth = 100f;
    [SerializeField]
    private bool lockHealthAtMinValue;
    [SerializeField]
    private float healthLockMinValue;

    private float health;
    private bool isDead;
    private bool initialized;

    public event System.Action OnDeath;

    /// <summary>
    /// Raised with the signed change of every SetHealth, after it is applied: positive when health
    /// is added, negative when it is taken.
    /// </summary>
    public event System.Action<float> OnHealthChanged;

    public float MaxHealth
    {
        get { return maxHealth; }
    }

    public float Health
    {
        get
        {
            Initialize();
            return health;
        }
    }

    public bool IsDead
    {
        get { return isDead; }
    }

    public bool LockHealthAtMinValue
    {
        get { return lockHealthAtMinValue; }
        set { lockHealthAtMinValue = value; }
    }

    public float HealthLockMinValue
    {
        get { return healthLockMinValue; }
        set { healthLockMinValue = value; }
    }

    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Health starts full the first time anyone asks, so a character asked before its Awake is not
    /// taken for dead.
    /// </summary>
    private void Initialize()
    {
        if (!initialized)
        {
            initialized = true;
            health = maxHealth;
        }
    }

    /// <summary>
    /// Clamped to 0..MaxHealth, and to HealthLockMinValue and above while the lock is on. Reaching
    /// zero kills once; setting health above zero again brings a dead character back.
    /// </summary>
    public void SetHealth(float value)
    {
        Initialize();
        float minValue = lockHealthAtMinValue ? Mathf.Clamp(healthLockMinValue, 0f, maxHealth) : 0f;
        float newHealth = Mathf.Clamp(value, minValue, maxHealth);
        float change = newHealth - health;
        health = newHealth;

        if (change != 0f && OnHealthChanged != null)
        {
            OnHealthChanged(change);
        }

        if (health <= 0f)
        {
            if (!isDead)
            {
                isDead = true;
                if (OnDeath != null)
                {
                    OnDeath();
                }
            }
        }
        else
        {
            isDead = false;
        }
    }

    /// <summary>
    /// Negative amounts are ignored; use SetHealth to heal.
    /// </summary>
    public void TakeDamage(float amount)
    {
        if (amount > 0f)
        {
            SetHealth(Health - amount);
        }
    }
}
