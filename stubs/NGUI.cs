// Stand-in for the NGUI plug-in, not NGUI itself: labels, buttons, click listeners, toggles, event
// delegates and tweens, with only the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text label.
/// </summary>
public class UILabel : MonoBehaviour
{
    public string text;
}

/// <summary>
/// A button that runs its onClick delegates on the OnClick message.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

/// <summary>
/// Hands the OnClick message of its object to a delegate.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>
/// A check box that a click flips; current is the one whose onChange list is running.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public bool value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    void OnClick()
    {
        value = !value;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}

/// <summary>
/// A callback that UI lists run.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list != null)
        {
            foreach (var item in list.ToArray())
            {
                item.callback();
            }
        }
    }
}

/// <summary>
/// Plays forward or back over duration seconds of real time while enabled, then disables itself and
/// runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private int direction = 1;

    protected void Update()
    {
        factor = Mathf.Clamp01(factor + direction * Time.unscaledDeltaTime / duration);
        Sample(factor);
        if (factor == (direction > 0 ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        enabled = true;
    }

    /// <summary>
    /// Plays forward from the start, else reverses the way it plays.
    /// </summary>
    public void Toggle()
    {
        direction = factor > 0f ? -direction : 1;
        enabled = true;
    }

    protected abstract void Sample(float factor);
}

/// <summary>
/// Tweens an alpha value.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from;
    public float to = 1f;
    public float value;

    protected override void Sample(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

/// <summary>
/// Tweens the local position of its object.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

/// <summary>
/// Plays the tweens on its object and its children.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
        foreach (var tween in GetComponentsInChildren<UITweener>())
        {
            tween.Play(forward);
        }
    }
}
