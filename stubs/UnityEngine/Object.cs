// Stand-in for the Unity engine (UnityEngine), not Unity itself: the object model of game objects,
// components and transforms, written from what the game's scripts call.
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine keeps; a destroyed object equals null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object CopyFields()
        {
            return (Object)MemberwiseClone();
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.DestroyLater(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.Root(target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, null, new Quaternion());
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
    }

    /// <summary>
    /// An object of the scene: a transform, components and children.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool live = true;
        internal bool kept;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return isActive; }
        }

        public bool activeInHierarchy
        {
            get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity. Activating only runs Awake on
        /// behaviours not yet awoken, and deactivating drops the coroutines of objects that are now
        /// inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (isActive != value)
            {
                isActive = value;
                if (value)
                {
                    Engine.Awaken(this);
                }
                else
                {
                    Engine.StopInactiveCoroutines();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.Type.IsInstanceOfType))
                {
                    AddComponent(required.Type);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (live && activeInHierarchy)
            {
                Engine.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.Send(this, methodName, value, options, false);
        }
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.Send(gameObject, methodName, null, options, false);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            Engine.Send(gameObject, methodName, null, options, true);
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A script: the engine sends it its messages by name and runs its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing, unlike Unity's, which returns a Coroutine, so a coroutine cannot wait
        /// on another by yielding it. Any yield other than WaitForSeconds, WaitForEndOfFrame or an
        /// AsyncOperation waits one frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    /// <summary>
    /// Position, rotation, scale and the parent-child links; rotation and scale do not carry to
    /// children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // World position is the parents' positions added up with no rotation or scale applied,
            // unlike Unity, which transforms the local position by the parent's rotation and
            // scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        /// <summary>
        /// Moves along the world axes, while Unity's Translate with three floats moves along the
        /// object's own axes by default.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }
    }
}
