/*
 * Base for spawned sprite objects. OnGenerated picks a random sprite, and any collision or trigger
 * contact, except with TouchCollider-tagged colliders, goes through the overridable HitPlayer,
 * which sends the hit message.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GeneratableObject : MonoBehaviour, IGeneratable
{
    public Sprite[] Sprites;

    public virtual void OnGenerated()
    {
        SetRandomSprite();
    }

    public void SetRandomSprite()
    {
        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            var sprite = Sprites.GetRandomItem();
            // A null pick keeps the sprite that is already set.
            if (sprite != null)
            {
                spriteRenderer.sprite = sprite;
            }
        }
    }

    protected virtual void HitPlayer(Collider2D other)
    {
        this.SendHitMessage(other);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        HitPlayer(collision.collider);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("TouchCollider"))
            HitPlayer(other);
    }
}
