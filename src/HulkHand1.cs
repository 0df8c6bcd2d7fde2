/*
 * Behaves the same as HulkHand. It is a trigger-driven falling hand that stops on its first Wall
 * exit and shakes with a smash sound. It then flies back up under reversed gravity and is
 * destroyed, together with its shadow, on the next Wall exit.
 */
using UnityEngine;

public class HulkHand1 : GeneratableObject
{
    bool isInFrame = false;
    float originalGravityScale;
    GameObject shadow;
    Rigidbody2D _rigidBody2D;

    public float ShadowY;

    protected void Start()
    {
        GetComponent<Collider2D>().isTrigger = true;
        _rigidBody2D = GetComponent<Rigidbody2D>();

        shadow = this.CastShadow();
        shadow.SetY(ShadowY);
    }

    protected void OnTriggerExit2D(Collider2D other)
    {

        if (!other.CompareTag("Wall"))
        {
            return;
        }

        if (!isInFrame)
        {
            isInFrame = true;
            StopFalling();
        }
        else
        {
            Destroy(gameObject);
            Destroy(shadow);
        }
    }

    void StopFalling()
    {
        originalGravityScale = _rigidBody2D.gravityScale;
        _rigidBody2D.drag = 25;
        // With gravity zeroed, drag 25 and the halved velocity bring the hand to rest.
        _rigidBody2D.velocity *= 0.5f;
        _rigidBody2D.gravityScale = 0f;
        SoundManager.Instance.PlaySound(Enums.Sound.HulkSmash, false);
        transform.Shake(this, 10, .01f, 50, 1.1f, null, () =>
        {
            _rigidBody2D.drag = 0;
            _rigidBody2D.gravityScale = -originalGravityScale;
        });
    }


    public void Init()
    {
        // Needs _rigidBody2D, which is only assigned in Start.
        _rigidBody2D.drag = 5;
        gameObject.AddComponent<PolygonCollider2D>();
    }
}
