using UnityEngine;

/// <summary>
/// A projectile in flight: once launched it flies straight at its speed until it has covered its
/// range, and hurts the first living character hostile to its shooter that it meets, unless that
/// character is dodging.
/// </summary>
public class LongRangeProjectile : MonoBehaviour
{
    /// <summary>
    /// Characters whose colliders come this close to the projectile are met.
    /// </summary>
    [SerializeField]
    private float hitRadius = 0.3f;
    /// <summary>
    /// Seconds an unguarded target hit at or above its toughness staggers.
    /// </summary>
    [SerializeField]
    private float hitStunTime = 0.4f;

    private CharacterComponent shooter;
    private Vector3 direction;
    private float range;
    private float speed;
    private float damage;
    private float travelled;
    private bool launched;

    /// <summary>
    /// Starts the flight from the position along the direction.
    /// </summary>
    public void LaunchMe(CharacterComponent shooter, Vector3 initialPosition, Vector3 direction, float range, float speed, float damage)
    {
        this.shooter = shooter;
        this.direction = direction.sqrMagnitude > 0f ? direction.normalized : transform.forward;
        this.range = range;
        this.speed = speed;
        this.damage = damage;
        travelled = 0f;
        launched = true;

        transform.position = initialPosition;
        transform.rotation = Quaternion.LookRotation(this.direction);
    }

    void Update()
    {
        if (!launched)
        {
            return;
        }

        float step = Mathf.Min(speed * Time.deltaTime, range - travelled);
        transform.position += direction * step;
        travelled += step;

        CharacterComponent hit = FindHostileCharacterMet();
        if (hit != null)
        {
            Hit(hit);
            launched = false;
            Destroy(gameObject);
        }
        else if (travelled >= range)
        {
            launched = false;
            Destroy(gameObject);
        }
    }

    private CharacterComponent FindHostileCharacterMet()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, hitRadius, BushidoCollision.AllCharactersLayer);
        for (int i = 0; i < colliders.Length; i++)
        {
            CharacterComponent character = colliders[i].GetComponent<CharacterComponent>();
            if (character != null && !character.IsDead() && shooter != null && shooter.IsCharacterHostile(character))
            {
                AbstractCharacterController controller = character.GetComponent<AbstractCharacterController>();
                bool evading = controller != null && controller.IsOnEvasionTime() && !controller.CanTakeHitOnDodge;
                if (!evading)
                {
                    return character;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A guard takes the target's defence power off the damage; an unguarded target staggers.
    /// </summary>
    private void Hit(CharacterComponent target)
    {
        AbstractCharacterController controller = target.GetComponent<AbstractCharacterController>();
        float finalDamage = damage;
        bool blocked = (controller != null && controller.IsDefending()) || target.IsOnAutomaticBlockMode;
        if (blocked)
        {
            finalDamage = Mathf.Max(0f, finalDamage - target.GetDefencePower());
        }

        target.Healthable.TakeDamage(finalDamage);

        if (HudManager.Instance != null)
        {
            HudManager.Instance.CreateFloatingText(target.gameObject, Mathf.RoundToInt(finalDamage).ToString(), HudManager.FloatingTextType.DamegeText);
        }

        if (controller != null && !target.IsDead() && !blocked && finalDamage >= target.Toughness)
        {
            controller.PlayHitReaction(hitStunTime);
        }
    }
}
