/*
 * Destroys its own game object once the Slice position tween finishes.
 */
using UnityEngine;

public class WolverineKnives : GeneratableObject
{
    public TweenPosition Slice;

    void Start()
    {
        Slice.onFinished.Add(new EventDelegate(() =>
        {
            Destroy(gameObject);
        }));
    }
}
