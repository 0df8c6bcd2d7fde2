/*
 * Holds an object's state and colliders; ToggleState plays the object's tween and flips its
 * particle emission on or off.
 */
using UnityEngine;

public class ObjectStateDefinition : MonoBehaviour
{
    public Enums.ObjectState State;
    public Collider2D TouchCollider;
    public Collider2D HitCollider;

    private UIPlayTween mTween;
    private ParticleSystem _particleSystem;

    protected void Start()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    public UIPlayTween CachedTween
    {
        get
        {
            // Looks on this object first, then in its children; the result is cached once found.
            if (mTween == null)
            {
                mTween = GetComponent<UIPlayTween>();
                if (mTween == null) mTween = GetComponentInChildren<UIPlayTween>();
            }
            return mTween;
        }
    }

    public void ToggleState()
    {
        CachedTween.Play(true);

        // Skipped when there is no ParticleSystem, or when Start has not yet run to cache it.
        if (_particleSystem)
        {
            _particleSystem.enableEmission = !_particleSystem.enableEmission;
        }
    }
}
