/*
 * Static extension helpers shared across the game. They cover checks of public fields for nulls,
 * getting or adding components, a coroutine-driven horizontal shake, texture filling and copying,
 * delayed actions and sound-name parsing. Other helpers handle simple sequences, component lookup
 * by type, random picks and hit messages. Explode and CastShadow spawn Resources prefabs, and the
 * rest set positions and measure sprites. Coroutine helpers run on the MonoBehaviour passed in, so
 * they stop if it is destroyed or its GameObject is deactivated.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;

public static class Extensions
{
    #region Common
    public static void CheckEditorProperties<T>(this T script) where T : MonoBehaviour
    {
        // Reflection uses the static type T, so a call through a base-class variable inspects that
        // base class's fields.
        var type = typeof (T);
        // Only public instance fields declared on T itself are checked; inherited ones are
        // skipped.
        const BindingFlags flag = BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public;
        var fields = type.GetFields(flag);

        foreach (var info in fields)
        {
            var o = info.GetValue(script);
            // The cast to Object uses Unity's overloaded equality, which also catches unassigned
            // or destroyed Unity references that are not C# null.
            if (o == null || (o is Object && (Object)o == null))
                Debug.LogWarning(string.Format("Object '{0}' => Script '{1}' => Property '{2}' == NULL", script.name, type, info));
        }
    }
    #endregion

    #region GetOrCreateComponent
    public static T GetOrCreateComponent<T>(this Behaviour obj) where T : Component
    {
        var component = obj.GetComponent<T>();
        if (component == null)
        {
            component = obj.gameObject.AddComponent<T>();
        }
        return component;
    }
    #endregion

    #region CameraShake
    //http://forum.unity3d.com/threads/82549-shake-screen-remake

    private static IEnumerator CameraShakeCoroutine(Transform target, int numberOfShakes = 3, float shakeForce = 0.4f, float shakeSpeed = 55, float decay = 0.5f, float? resetTo = null, Action onComplete = null)
    {
        float hitTime = Time.time;
        // The starting local x is kept so the shake can return to it.
        float oldX = target.localPosition.x;
        var shakeCounter = numberOfShakes;
        var force = shakeForce;
        
        while (shakeCounter > 0)
        {
            // Example: with shakeSpeed 55, one full sine cycle takes 2π/55 ≈ 0.114 s. Three shakes
            // at decay 0.5 swing by 0.4, 0.2 and 0.1, for about 0.34 s in all.
            var timer = (Time.time - hitTime) * shakeSpeed;
            // While time is paused the position is left untouched.
            if (Time.timeScale > 0)
            {
                float newX = oldX + Mathf.Sin(timer) * force;
                var pos = target.localPosition; pos.x = newX; target.localPosition = pos; 
            }

            // After each full cycle the phase restarts, the force decays and one shake is counted
            // off.
            if (timer > Mathf.PI * 2)
            {
                hitTime = Time.time;
                force *= decay;
                shakeCounter--;
            }

            // A 0.01 s wait amounts to about one step per frame at normal frame rates.
            yield return new WaitForSeconds(0.01f);
        }

        // resetTo sets the world x, while without it the original local x is restored.
        if (resetTo != null)
        {
            var pos = target.position; pos.x = resetTo.Value; target.position = pos;
        }
        else
        {
            var pos = target.localPosition; pos.x = oldX; target.localPosition = pos;
        }
        
        if(onComplete != null) onComplete.Invoke();
    }

    public static void Shake(this Transform target, MonoBehaviour shakerInitiator, int numberOfShakes = 3, float shakeForce = 0.4f, float shakeSpeed = 55, float decay = 0.5f, float? resetTo = null, Action onComplete = null)
    {
        shakerInitiator.StartCoroutine(CameraShakeCoroutine(target, numberOfShakes, shakeForce, shakeSpeed, decay, resetTo, onComplete));
    }
    #endregion

    #region Texture Image
    /// <summary>
    /// Sets every pixel one call at a time, then uploads once with Apply.
    /// </summary>
    public static void ResetImage(this Texture2D texture, Color color)
    {
        for (int i = 0; i < texture.height; i++)
        {
            for (int j = 0; j < texture.width; j++)
            {
                texture.SetPixel(j, i, color);
            }
        }

        texture.Apply();
    }

    /// <summary>
    /// Copies pixel by pixel at the same coordinates, so textureToCopy must be readable.
    /// </summary>
    public static void ResetImage(this Texture2D texture, Texture2D textureToCopy)
    {
        for (int i = 0; i < texture.height; i++)
            for (int j = 0; j < texture.width; j++)
                texture.SetPixel(j, i, textureToCopy.GetPixel(j, i));
        
        texture.Apply();
    }
    #endregion

    #region Wait And Do
    public static void WaitAndDo(this MonoBehaviour mono, float seconds, Action action)
    {
        mono.StartCoroutine(WaitAndDoCoroutine(seconds, action));
    }

    private static IEnumerator WaitAndDoCoroutine(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);

        action.Invoke();
    }
    #endregion

    #region ToSound

    public static Enums.Sound ToSound(this string value)
    {
        // IsDefined is case-sensitive, so the ignoreCase flag of Parse has no effect.
        // "BombFalling" gives BombFalling, while "bombfalling" gives None.
        return Enum.IsDefined(typeof(Enums.Sound), value) ? (Enums.Sound)Enum.Parse(typeof(Enums.Sound), value, true) : Enums.Sound.None;
    }
    #endregion

    #region ForEach

    public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source)
    {
        var list = new List<TSource>();
        var enumerator = source.GetEnumerator();

        while (enumerator.MoveNext()) list.Add(enumerator.Current);

        return list.ToArray();
    }

    /// <summary>
    /// On an empty sequence this returns default(T) instead of throwing.
    /// </summary>
    public static TSource First<TSource>(this IEnumerable<TSource> source)
    {
        var enumerator = source.GetEnumerator();

        TSource r = default(TSource);

        if (enumerator.MoveNext()) r = enumerator.Current;

        return r;
    }

    /// <summary>
    /// Walks the whole sequence, keeping the last item, or default(T) when it is empty.
    /// </summary>
    public static TSource Last<TSource>(this IEnumerable<TSource> source)
    {
        var enumerator = source.GetEnumerator();

        TSource r = default(TSource);

        while (enumerator.MoveNext()) r = enumerator.Current;

        return r;
    }
    #endregion

    #region Instantiate Child
    public static GameObject InstantiateGameObject(this MonoBehaviour mono, GameObject gob)
    {
        return Object.Instantiate(gob) as GameObject;
    }

    /// <summary>
    /// T may be an interface, so this returns the first MonoBehaviour on the object that implements
    /// it, or null. Other component kinds are not scanned.
    /// </summary>
    public static T GetCustomComponent<T>(this GameObject gob) where T : class 
    {
      var components = gob.GetComponents<MonoBehaviour>();
      MonoBehaviour custom = null;
      foreach (var comp in components)
      {
        var realComponent = comp as T;
        if (realComponent == null) continue;

        custom = comp;
        break;
      }

      return custom as T;
    }
    #endregion

    #region GetRandomItem

    public static T GetRandomItem<T>(this IEnumerable<T> source)
    {
        var objects = source.ToArray();
        // The integer Random.Range excludes its upper bound, and on an empty sequence it gives 0,
        // so the length check returns default(T).
        int index = UnityEngine.Random.Range(0, objects.Length);

        return objects.Length > index ? objects[index] : default(T);
    }

    #endregion

    #region SendHitMessage

    public static void SendHitMessage(this Component sender, Component target)
    {
        // The name comes from the sender's runtime type: an Enemy sender sends "GetHitBy_Enemy".
        var messageName = "GetHitBy_" + sender.GetType().Name;
        target.SendMessage(messageName, SendMessageOptions.DontRequireReceiver);
        // SendMessageUpwards starts at the target's own object, so a receiver there is called once
        // by each of the two sends.
        target.SendMessageUpwards(messageName, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region Explode
    public static void Explode(this MonoBehaviour mono, bool playSound = true)
    {
        // The prefab is loaded from Resources on every call.
        var gob = Resources.Load("Prefabs/Explosion");
        Object.Instantiate(gob, mono.transform.position, new Quaternion());

        if (playSound)
        {
            SoundManager.Instance.PlaySound(Enums.Sound.SpongeExplosion);
        }

        // The shake runs as a coroutine on mono, and resetTo 0 leaves the camera at world x 0
        // afterwards.
        Camera.main.transform.Shake(mono, resetTo: 0);
    }
    #endregion

    #region CastShadow
    public static GameObject CastShadow(this MonoBehaviour mono)
    {
        var gob = Resources.Load("Prefabs/Shadow");

        var result = Object.Instantiate(gob, mono.transform.position, new Quaternion()) as GameObject;
        // The Shadow prefab must carry AlphaByDistance, and its target is the caster, so the
        // shadow fades as the caster moves away from it.
        result.GetComponent<AlphaByDistance>().Target = mono.transform;
        return result;
    }
    #endregion

    #region GameObject SetPosition

    /// <summary>
    /// These setters change the world position, not the local one.
    /// </summary>
    public static void SetX(this GameObject gob, float x)
    {
        var pos = gob.transform.position;
        pos.x = x;
        gob.transform.position = pos;
    }

    public static void SetY(this GameObject gob, float y)
    {
        var pos = gob.transform.position;
        pos.y = y;
        gob.transform.position = pos;
    }

    public static void SetZ(this GameObject gob, float z)
    {
        var pos = gob.transform.position;
        pos.z = z;
        gob.transform.position = pos;
    }
    #endregion

    #region SpriteRenderer

    public static Vector2 GetScaledSize(this SpriteRenderer sprenderer)
    {
        // Only the sprite's own localScale is applied, and parent scaling is not included.
        return new Vector2(sprenderer.sprite.bounds.size.x * sprenderer.transform.localScale.x, sprenderer.sprite.bounds.size.y * sprenderer.transform.localScale.y);
    }
    public static Vector2 GetTextureSize(this SpriteRenderer sprenderer)
    {
        // Returns the pixel size of the sprite's texture.
        return new Vector2(sprenderer.sprite.texture.width, sprenderer.sprite.texture.height);
    }
    #endregion
}
