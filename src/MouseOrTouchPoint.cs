using UnityEngine;

/// <summary>
/// Holds one input sample so mouse and touch can be handled through the same fields.
/// </summary>
public class MouseOrTouchPoint
{
    /// <summary>
    /// Id of the finger. Always -1 when using the mouse.
    /// </summary>
    public int FingerId;
    /// <summary>
    /// Position of the mouse or touch.
    /// </summary>
    public Vector2 Position;
    /// <summary>
    /// Time of the press or touch.
    /// </summary>
    public float Time;
    /// <summary>
    /// Phase of the touch, not valid for mouse, use Input.GetMouseUp and similar for that.
    /// </summary>
    public TouchPhase Phase;
}
