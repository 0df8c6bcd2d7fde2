using System;
using UnityEngine;

/// <summary>
/// The player: while enabled it follows the pointer and reports each wipe, it shows one state
/// object at a time, and the first hazard hit while playing kills it.
/// </summary>
public class Sponge : MonoBehaviour
{
    public event Action OnSpongeDeath;
    /// <summary>
    /// Position and previous position in screen pixels; the previous one is zero on the first
    /// point of a stroke.
    /// </summary>
    public event Action<Vector2, Vector2> OnWipe;

    public GameObject ActiveStateObject { get; private set; }

    private ObjectStateDefinition[] states;
    private Vector2 previousPosition = Vector2.zero;
    private bool isHit;

    protected void Awake()
    {
        states = GetComponentsInChildren<ObjectStateDefinition>(true);
        ShowState(Enums.ObjectState.Normal);
    }

    protected void Update()
    {
        var point = ReadPointer();
        if (point == null)
        {
            // Lifting the finger or the mouse button ends the stroke.
            previousPosition = Vector2.zero;
            return;
        }

        var position = Camera.main.ScreenToWorldPoint(point.Position);
        position.z = transform.position.z;
        transform.position = position;

        if (OnWipe != null)
        {
            OnWipe(point.Position, previousPosition);
        }
        previousPosition = point.Position;
    }

    /// <summary>
    /// The first touch, else the mouse while its button is held, else null.
    /// </summary>
    private static MouseOrTouchPoint ReadPointer()
    {
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            return new MouseOrTouchPoint { FingerId = touch.fingerId, Position = touch.position, Time = Time.time, Phase = touch.phase };
        }
        if (Input.GetMouseButton(0))
        {
            return new MouseOrTouchPoint { FingerId = -1, Position = Input.mousePosition, Time = Time.time };
        }
        return null;
    }

    public void SetSpongeWinningState()
    {
        ShowState(Enums.ObjectState.Happy);
    }

    public void Setanotherlayer()
    {
        ShowState(Enums.ObjectState.Oh);
    }

    private void ShowState(Enums.ObjectState state)
    {
        foreach (var definition in states)
        {
            var isShown = definition.State == state;
            definition.gameObject.SetActive(isShown);
            if (isShown)
            {
                ActiveStateObject = definition.gameObject;
                definition.ToggleState();
            }
        }
    }

    // Hazards send "GetHitBy_" plus their type name (Extensions.SendHitMessage).
    void GetHitBy_IcePick()
    {
        Hit(Enums.ObjectState.Frozen, Enums.Sound.SpongeFreeze);
    }

    void GetHitBy_FireBall()
    {
        Hit(Enums.ObjectState.Burned, Enums.Sound.SetOnFire);
    }

    void GetHitBy_Bomb()
    {
        Hit(Enums.ObjectState.Burned, Enums.Sound.None);
    }

    void GetHitBy_HulkHand()
    {
        Hit(Enums.ObjectState.Smashed, Enums.Sound.None);
    }

    void GetHitBy_HulkHand1()
    {
        Hit(Enums.ObjectState.Smashed, Enums.Sound.None);
    }

    void GetHitBy_WolverineKnives()
    {
        Hit(Enums.ObjectState.Sliced, Enums.Sound.WolverineKnives);
    }

    void GetHitBy_Spider()
    {
        Hit(Enums.ObjectState.Oh, Enums.Sound.SpiderWeb);
    }

    void GetHitBy_Enemy()
    {
        Hit(Enums.ObjectState.Oh, Enums.Sound.SpongeScream);
    }

    private void Hit(Enums.ObjectState state, Enums.Sound sound)
    {
        // A hit arrives through both SendMessage and SendMessageUpwards, and only counts once and
        // while playing.
        if (!enabled || isHit)
        {
            return;
        }
        isHit = true;
        ShowState(state);
        if (sound != Enums.Sound.None)
        {
            SoundManager.Instance.PlaySound(sound);
        }
        if (OnSpongeDeath != null)
        {
            OnSpongeDeath();
        }
    }
}
