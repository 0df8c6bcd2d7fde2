/*
 * Fades the sprite's alpha by its distance to Target, relative to the distance measured at Start,
 * recomputing on every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AlphaByDistance : MonoBehaviour
{
    public Transform Target;

    private SpriteRenderer spriteRenderer;
    private float startingDistance;

    public float StartValue = 1f;
    public float EndValue = 0f;

    private float DistanceFromTarget
    {
        get
        {
            return Vector3.Distance(Target.position, transform.position);
        }
    }

    // Use this for initialization
    void Start ()
    {
        if (Target == null)
        {
            Debug.LogError("No Target");
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        startingDistance = DistanceFromTarget;

        UpdateAlpha();
    }

    void FixedUpdate()
    {
        UpdateAlpha();
    }

    private void UpdateAlpha()
    {
        Color c = spriteRenderer.color;
        // Example: starting distance 10 and current distance 5 give offset 0.5, so alpha is 0.5
        // with the defaults. Mathf.Lerp clamps the offset to 0..1, so any distance past the start
        // distance gives EndValue.
        float offset = DistanceFromTarget/startingDistance;
        c.a = Mathf.Lerp(StartValue, EndValue, offset);

        spriteRenderer.color = c;
    }
}
