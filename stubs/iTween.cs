// Stand-in for the iTween plug-in, not iTween itself: MoveTo along a path with an ease, and the path
// component, with only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its object along a path over a time in game seconds, then sends the onComplete message
/// to the onCompleteTarget.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine }

    private Vector3[] path;
    private float duration;
    private float elapsed;
    private string onComplete;
    private GameObject onCompleteTarget;

    /// <summary>
    /// Pairs of name and value; names are not case-sensitive.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        tween.duration = Convert.ToSingle(args["time"]);
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        var t = Mathf.Clamp01(elapsed / duration);
        // easeInOutSine, the only ease the game uses.
        transform.position = PointAlongPath(-0.5f * (Mathf.Cos(Mathf.PI * t) - 1f));
        if (t >= 1f)
        {
            enabled = false;
            Destroy(this);
            if (onComplete != null)
            {
                onCompleteTarget.SendMessage(onComplete);
            }
        }
    }

    private Vector3 PointAlongPath(float share)
    {
        float length = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            length += Vector3.Distance(path[i - 1], path[i]);
        }
        var distance = share * length;
        for (int i = 1; i < path.Length; i++)
        {
            var segment = Vector3.Distance(path[i - 1], path[i]);
            if (distance <= segment && segment > 0f)
            {
                return Vector3.Lerp(path[i - 1], path[i], distance / segment);
            }
            distance -= segment;
        }
        return path[path.Length - 1];
    }
}

/// <summary>
/// The nodes of a path.
/// </summary>
public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();
}
