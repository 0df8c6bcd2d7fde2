using UnityEngine;

/// <summary>
/// Gives the screen's size in world units as the main orthographic camera sees it.
/// </summary>
public class StretchToFitScreen : MonoBehaviour
{
    public static Vector2 WorldScreenSize
    {
        get
        {
            // The camera sees twice its orthographic size in height; the width follows the
            // screen's aspect.
            float height = Camera.main.orthographicSize * 2f;
            return new Vector2(height * Screen.width / Screen.height, height);
        }
    }
}
