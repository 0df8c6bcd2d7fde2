/*
 * Handles a falling bomb. At Start it picks a random explosion height and puts a shadow at that
 * height. Its collider starts as a trigger, and leaving a "Wall" collider plays the falling sound
 * and makes the collider solid. Once the bomb drops below the chosen height, it explodes and hides
 * itself, then is destroyed a second later.
 */
using UnityEngine;
using System;

public class Bomb : GeneratableObject {
    public float MinmumYToExplode;
    public float MaximumYToExplode;
    public Vector3 ShadowOffest = Vector2.zero;

    private GameObject shadow;
    private float yExplode;
    private SpriteRenderer sprite;
    private Collider2D _collider2d;

    protected void Start()
    {
        yExplode = UnityEngine.Random.Range(MinmumYToExplode, MaximumYToExplode);
        sprite = GetComponent<SpriteRenderer>();

        shadow = this.CastShadow();
        shadow.SetY(yExplode);
        shadow.transform.position += ShadowOffest;

        _collider2d = GetComponent<Collider2D>();
        _collider2d.isTrigger = true;
    }

    protected void FixedUpdate()
    {
        var position = transform.position;
        // The sprite.enabled check keeps the explosion from repeating in the physics steps before
        // the delayed Destroy runs.
        if (position.y < yExplode && sprite.enabled)
        {
            this.Explode();
            var circleCollider = _collider2d as CircleCollider2D;
            if (circleCollider)
            {
                // The doubled radius hits a wider area, and the collider is then switched off
                // after 0.1 seconds.
                circleCollider.radius *= 2;
                this.WaitAndDo(0.1f, () => circleCollider.enabled = false);
            }

            sprite.enabled = false;
            Destroy(shadow);
            Destroy(gameObject, 1f);
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("Wall")) return;

        SoundManager.Instance.PlaySound(Enums.Sound.BombFalling);

        PrepareForExplosion();
    }

    private void PrepareForExplosion()
    {
        _collider2d.isTrigger = false;
    }

    public void Init()
    {
        GetComponent<Rigidbody2D>().drag = 5;
        gameObject.AddComponent<PolygonCollider2D>();
    }
}
