// Stand-in for the Unity engine (UnityEngine), not Unity itself: the player loop, messages,
// coroutines, scene loading, time, input, screen, resources, settings and the log. The host (the
// example or a test) steps frames, feeds input, sets the screen size and builds scenes by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the live objects, the frame loop, messages found by name,
    /// coroutines, destruction, cloning and scene loading.
    /// </summary>
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public object Wait;
            public float Until;
            public int Frame;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static AsyncOperation PendingLoad;
        private static int frameCount;

        /// <summary>
        /// Destroys every object and puts time, input, settings, scenes and the log back to their
        /// start.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in Objects.ToList())
            {
                DestroyNow(gameObject);
            }
            routines.Clear();
            doomed.Clear();
            PendingLoad = null;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Debug.History.Clear();
            Application.Reset();
        }

        /// <summary>
        /// Runs frames of the given length in seconds: a pending scene activation, the playing audio
        /// sources' time, Start, FixedUpdate (while the time scale is above 0), Update, coroutines,
        /// LateUpdate, end-of-frame coroutines, then the destruction that is due.
        /// </summary>
        public static void Frame(float seconds = 1f / 60f, int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                frameCount++;
                ActivatePendingLoad();
                Time.Advance(seconds);
                foreach (var source in Objects.SelectMany(o => o.components).OfType<AudioSource>().Where(s => s.isPlaying))
                {
                    source.time += Time.unscaledDeltaTime;
                }
                foreach (var behaviour in Behaviours().Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
                // FixedUpdate runs once per frame here, using the frame's own length, whenever
                // timeScale is above 0. Unity instead runs it on a fixed timestep, zero or more
                // times per frame.
                if (Time.timeScale > 0)
                {
                    Run("FixedUpdate");
                }
                Run("Update");
                StepRoutines(false);
                Run("LateUpdate");
                StepRoutines(true);
                foreach (var entry in doomed.Where(e => Time.time >= e.Value).ToList())
                {
                    doomed.Remove(entry);
                    DestroyNow(entry.Key);
                }
                Input.EndFrame();
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>()
                .Where(b => b.enabled && b.awoken).ToList();
        }

        private static void Run(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message, null);
                }
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            var key = type.FullName + ":" + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[key] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a message on a component if its type or a base type has it; an exception is logged
        /// and the frame goes on, as in Unity.
        /// </summary>
        internal static bool Call(Component target, string message, object value)
        {
            var method = Find(target.GetType(), message);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Send(GameObject target, string message, object value, SendMessageOptions options, bool upwards)
        {
            var received = false;
            for (var t = target.transform; t != null; t = upwards ? t.parent : null)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        received |= Call(behaviour, message, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + message + " has no receiver!");
            }
        }

        internal static void Awake(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake", null);
            }
        }

        internal static void Awaken(GameObject gameObject)
        {
            if (gameObject.live && gameObject.activeInHierarchy)
            {
                foreach (var component in gameObject.components.ToList())
                {
                    Awake(component);
                }
                foreach (var child in gameObject.transform.children.ToList())
                {
                    Awaken(child.gameObject);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            routines.Add(routine);
            Resume(routine);
        }

        private static void Resume(Routine routine)
        {
            routine.Frame = frameCount;
            try
            {
                if (routine.Body.MoveNext())
                {
                    routine.Wait = routine.Body.Current;
                    var seconds = routine.Wait as WaitForSeconds;
                    routine.Until = seconds != null ? Time.time + seconds.Seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            routines.Remove(routine);
        }

        private static void StepRoutines(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine) || routine.Wait is WaitForEndOfFrame != endOfFrame)
                {
                    continue;
                }
                var operation = routine.Wait as AsyncOperation;
                var ready = endOfFrame || routine.Frame != frameCount
                    && (!(routine.Wait is WaitForSeconds) || Time.time >= routine.Until)
                    && (operation == null || operation.isDone);
                if (ready)
                {
                    Resume(routine);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => ReferenceEquals(r.Owner, owner));
        }

        internal static void StopInactiveCoroutines()
        {
            routines.RemoveAll(r => !r.Owner || !r.Owner.gameObject.activeInHierarchy);
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent to the behaviours destroyed here, unlike
        /// Unity, which calls OnDestroy on them.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            var component = obj as Component;
            var gameObject = obj as GameObject;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
            }
            else if (gameObject != null && !gameObject.destroyed)
            {
                foreach (var child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                gameObject.transform.parent = null;
                foreach (var part in gameObject.components)
                {
                    part.destroyed = true;
                }
                Objects.Remove(gameObject);
                gameObject.live = false;
            }
            obj.destroyed = true;
            StopInactiveCoroutines();
        }

        internal static GameObject Root(Object obj)
        {
            var gameObject = obj as GameObject;
            var transform = gameObject != null ? gameObject.transform : ((Component)obj).transform;
            while (transform.parent != null)
            {
                transform = transform.parent;
            }
            return transform.gameObject;
        }

        /// <summary>
        /// Clones an object with its children and components; references inside the clone to the
        /// original's parts point to the clone's.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            foreach (var component in map.Values.OfType<Component>())
            {
                Remap(component, map);
            }
            Awaken(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, isActive = source.isActive };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.CopyFields();
                clone.gameObject = copy;
                var behaviour = clone as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags))
                {
                    var value = field.GetValue(component);
                    var list = value as IList;
                    if (value is Object)
                    {
                        field.SetValue(component, Mapped(value, map));
                    }
                    else if (list != null)
                    {
                        var copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                        for (int i = 0; i < copy.Count; i++)
                        {
                            copy[i] = Mapped(copy[i], map);
                        }
                        field.SetValue(component, copy);
                    }
                }
            }
        }

        private static object Mapped(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
        }

        private static void ActivatePendingLoad()
        {
            var load = PendingLoad;
            if (load != null)
            {
                if (load.allowSceneActivation && load.progress >= 0.9f)
                {
                    PendingLoad = null;
                    LoadScene(load.SceneName);
                    load.progress = 1f;
                    load.isDone = true;
                }
                else
                {
                    load.progress = 0.9f;
                }
            }
        }

        /// <summary>
        /// Destroys every object that is not kept across loads, then asks the host to build the
        /// scene.
        /// </summary>
        internal static void LoadScene(string sceneName)
        {
            foreach (var gameObject in Objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                DestroyNow(gameObject);
            }
            Application.loadedLevelName = sceneName;
            Application.loadedLevel = Application.SceneNames.IndexOf(sceneName);
            if (Application.SceneBuilder != null)
            {
                Application.SceneBuilder(sceneName);
            }
        }

        internal static void Quit()
        {
            foreach (var behaviour in Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, "OnApplicationQuit", null);
            }
        }
    }

    /// <summary>
    /// Game time, scaled by timeScale, and real time; the host's frames advance them.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        internal static float unscaledDeltaTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = deltaTime = realtimeSinceStartup = unscaledDeltaTime = 0f;
        }
    }

    /// <summary>
    /// One finger on the screen.
    /// </summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Keys, mouse and touches as the host sets them for the coming frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Host: the touches on the screen.
        /// </summary>
        public static readonly List<Touch> Touches = new List<Touch>();

        /// <summary>
        /// Host: whether the left mouse button is held.
        /// </summary>
        public static bool MouseButtonHeld;

        public static Vector3 mousePosition { get; set; }

        public static int touchCount
        {
            get { return Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        /// <summary>
        /// Only button 0 is modelled, and any other button gives false here, while Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && MouseButtonHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Host: the key goes down in the coming frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }

        internal static void Reset()
        {
            keysDown.Clear();
            Touches.Clear();
            MouseButtonHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// The screen's size in pixels, set by the host.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// These are plain fields with a 640 by 480 default that the host sets, unlike Unity, where
        /// width and height are read-only properties giving the real screen or window size.
        /// </summary>
        public static int width = 640;
        public static int height = 480;
    }

    /// <summary>
    /// Scenes, quitting and links. The scene build order and the building of a scene by name are
    /// the host's.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Host: the scene names in build order.
        /// </summary>
        public static readonly List<string> SceneNames = new List<string>();

        /// <summary>
        /// Host: builds the objects of the scene with the given name.
        /// </summary>
        public static Action<string> SceneBuilder;

        /// <summary>
        /// Host: whether Quit has ended the run.
        /// </summary>
        public static bool HasQuit { get; private set; }

        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// Host: the platform the game runs on; a phone, Android, at the start.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        /// <summary>
        /// Always false in this stub, while Unity gives true when running inside the Editor.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Unlike Unity, the run does not stop here. Each behaviour on the live objects, active or
        /// not, gets OnApplicationQuit at once, and the host must check HasQuit itself.
        /// </summary>
        public static void Quit()
        {
            Engine.Quit();
            HasQuit = true;
        }

        /// <summary>
        /// Only logs the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadScene(SceneNames[index]);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            // Unlike Unity's background loading, the first frame after this call only sets
            // progress to 0.9. If allowSceneActivation is true, the next frame builds the scene
            // before its updates run, and the old objects are destroyed then, not here. A second
            // call replaces the pending load.
            return Engine.PendingLoad = new AsyncOperation { SceneName = levelName };
        }

        internal static void Reset()
        {
            HasQuit = false;
            platform = RuntimePlatform.Android;
            loadedLevelName = string.Empty;
            loadedLevel = -1;
        }
    }

    /// <summary>
    /// A scene load in progress; progress stops at 0.9 while activation is not allowed.
    /// </summary>
    public class AsyncOperation
    {
        internal string SceneName;
        public bool allowSceneActivation = true;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// Makes a coroutine wait the given seconds of game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>
    /// Makes a coroutine wait to the end of the frame.
    /// </summary>
    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// Prefabs read from Resources/&lt;path&gt;.prefab beside the program: one component type name a
    /// line.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        /// <summary>
        /// Unlike Unity, which loads built assets, this reads a text file that lists type names and
        /// caches the result per path, including null for a missing file. A name that matches no
        /// loaded type makes First throw InvalidOperationException.
        /// </summary>
        public static Object Load(string path)
        {
            GameObject prefab;
            if (!loaded.TryGetValue(path, out prefab))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
                var types = File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => FindType(l.Trim())) : null;
                prefab = types != null ? Prefab(Path.GetFileName(path), types.ToArray()) : null;
                loaded[path] = prefab;
            }
            return prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            var prefab = (GameObject)Load(path);
            return prefab == null ? null : prefab as T ?? prefab.GetComponent<T>();
        }

        /// <summary>
        /// Host: makes a prefab, an object outside the frame loop until it is instantiated.
        /// </summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var prefab = new GameObject(name) { live = false };
            Engine.Objects.Remove(prefab);
            foreach (var type in components)
            {
                prefab.AddComponent(type);
            }
            return prefab;
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .First(t => t != null);
        }
    }

    /// <summary>
    /// Saved settings, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process and are never written to disk, unlike Unity, which
        /// keeps them between runs. A key read with a getter of another type gives the default.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    /// <summary>
    /// Writes messages to the console and keeps them for the host.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Host: every message logged since the last reset.
        /// </summary>
        public static readonly List<string> History = new List<string>();

        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        private static void Write(string level, object message)
        {
            var line = level + message;
            History.Add(line);
            Console.WriteLine(line);
        }
    }
}
