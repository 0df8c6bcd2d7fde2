/*
 * Slides a spider down from near its spawn point and back up, destroying it after the upward
 * slide; SetCollider switches its collider.
 */
using UnityEngine;

public class Spider : GeneratableObject
{
    private Collider2D mCollider;
    public TweenPosition SlideDown;
    public TweenPosition SlideUp;

    public Collider2D CachedCollider
    {
        get
        {
            if (mCollider == null)
            {
                mCollider = GetComponent<Collider2D>();
                if (mCollider == null) mCollider = GetComponentInChildren<Collider2D>();
            }
            return mCollider;
        }
    }

    protected void Start()
    {
        CachedCollider.enabled = false;

        var currPosX = transform.position.x;
        var currPosY = transform.position.y;

        SlideDown.from.x = currPosX;
        SlideDown.to.x = currPosX;
        SlideDown.from.y = currPosY * 1.1f;
        // Example: spawned at y 5, it slides from 5.5 down to -2, then back up from -2 to 8.25.
        SlideDown.to.y = currPosY - 7f;

        SlideUp.from.x = currPosX;
        SlideUp.to.x = currPosX;
        SlideUp.from.y = SlideDown.to.y;
        SlideUp.to.y = SlideDown.from.y * 1.5f;
        SlideUp.onFinished.Add(new EventDelegate(() =>
        {
            Destroy(gameObject);
        }));
    }

    public void SetCollider()
    {
        CachedCollider.enabled = !CachedCollider.enabled;
        // Each call flips the collider on or off and keeps it a trigger.
        CachedCollider.isTrigger = true;
    }
}
