using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool FaceMovementSide = true;
    public float MinimumVelocity;
    public float MaximumVelocity = 15f;

    private Rigidbody2D _rigidBody2D;

    public void Start()
    {
        _rigidBody2D = GetComponent<Rigidbody2D>();
        // A diagonal kick scaled by mass, so the resulting acceleration does not depend on mass.
        _rigidBody2D.AddForce(Vector2.one * UnityEngine.Random.Range(50f * _rigidBody2D.mass, 100f * _rigidBody2D.mass));
    }

    public void Update()
    {
        if (FaceMovementSide)
        {
            var rotation = transform.rotation;
            var eulerAngles = rotation.eulerAngles;
            // Faces left when moving left, and turns 180 degrees about y otherwise.
            eulerAngles.y = _rigidBody2D.velocity.x < 0 ? 0 : 180;
            rotation.eulerAngles = eulerAngles;
            transform.rotation = rotation;
        }

        float vx = _rigidBody2D.velocity.x;
        float vy = _rigidBody2D.velocity.y;

        // Zero velocity counts as the negative direction.
        int xMult = vx > 0 ? 1 : -1;
        int yMult = vy > 0 ? 1 : -1;

        // Zero or less turns this clamp off. The speed is compared in the direction of motion.
        // Example: MinimumVelocity 3 with vx 1 gives vx 3, and with vx -1 gives vx -3.
        if (MinimumVelocity > 0)
        {
            if (vx * xMult < MinimumVelocity) vx = MinimumVelocity * xMult;
            if (vy * yMult < MinimumVelocity) vy = MinimumVelocity * yMult;
            
            var vector2 = _rigidBody2D.velocity;
            vector2.x = vx;
            vector2.y = vy;
            _rigidBody2D.velocity = vector2;
        }
        // Zero or less turns this clamp off. Example: MaximumVelocity 15 with vx 20 gives vx 15,
        // and with vx -20 gives vx -15.
        if (MaximumVelocity > 0)
        {
            if (vx * xMult > MaximumVelocity) vx = MaximumVelocity * xMult;
            if (vy * yMult > MaximumVelocity) vy = MaximumVelocity * yMult;

            var vector2 = _rigidBody2D.velocity;
            vector2.x = vx;
            vector2.y = vy;
            _rigidBody2D.velocity = vector2;
        }
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
        // Only colliders tagged Player count as a hit.
        if(collision.collider.CompareTag("Player"))
        {
            OnSpongeHit(collision.collider);
        }
    }
    
    protected virtual void OnSpongeHit(Collider2D other)
    {
        // Sends "GetHitBy_" plus the runtime type name, so subclasses send their own message
        // names.
        this.SendHitMessage(other);
    }
}
