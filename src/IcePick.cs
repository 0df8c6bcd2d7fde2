/*
 * Falling ice pick that parks when it first leaves a Wall trigger. It waits a random delay, shakes
 * with a sound and then falls again with its original gravity. The next Wall exit destroys it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class IcePick : GeneratableObject
{
    bool isInFrame = false;
    bool isFallingAgain = false;
    float originalGravityScale;
    float secondsToFall;

    Rigidbody2D _rigidBody2D;

    public int MinRandomSeconds = 3;
    public int MaxRandomSeconds = 7;

    protected void Start()
    {
        GetComponent<Collider2D>().isTrigger = true;
        _rigidBody2D = GetComponent<Rigidbody2D>();
        // Integer Random.Range excludes the maximum, so the defaults 3 and 7 give 3, 4, 5 or 6
        // seconds.
        secondsToFall = Random.Range(MinRandomSeconds, MaxRandomSeconds);
    }

    protected void Update()
    {
        // Counts down only while the pick is parked, and isFallingAgain stops StartFalling from
        // running twice.
        if (isInFrame && !isFallingAgain)
        {
            secondsToFall -= Time.deltaTime;
            if (secondsToFall <= 0)
            {
                isFallingAgain = true;
                StartFalling();
            }
        }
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
        }
    }

    void StartFalling()
    {
        SoundManager.Instance.PlaySound(Enums.Sound.IcePickShaking, false);
        transform.Shake(this, 10, .01f, 50, 1.1f, null, () =>
        {
            _rigidBody2D.drag = 0;
            // Restores the positive gravity saved in StopFalling, so the pick drops again instead
            // of rising.
            _rigidBody2D.gravityScale = originalGravityScale;
        });
    }

    void StopFalling()
    {
        originalGravityScale = _rigidBody2D.gravityScale;
        _rigidBody2D.drag = 15;
        _rigidBody2D.velocity *= 0.5f;
        _rigidBody2D.gravityScale = 0f;
    }
}
