/*
 * Switches the sprite on its required SpriteRenderer between three assigned parry-signal sprites:
 * normal, simultaneous or special. The renderer is cached in Awake, and every setter uses that
 * cached reference.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SwitchParrySignalVisual : MonoBehaviour
{
    [SerializeField]
    private Sprite normalParrySignal;

    [SerializeField]
    private Sprite simultaneousParrySignal;

    [SerializeField]
    private Sprite specialSignalSprite;

    SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetNormalSignal()
    {
        spriteRenderer.sprite = normalParrySignal;
    }

    public void SetSimultaneousSignal()
    {
        spriteRenderer.sprite = simultaneousParrySignal;
    }

    public void SetSpecialSignal()
    {
        spriteRenderer.sprite = specialSignalSprite;
    }
}
