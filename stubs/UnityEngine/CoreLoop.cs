// Stand-in for the Unity engine (UnityEngine) written for this project, since Unity can't run here:
// the player loop and the core part of UnityHost (the host API for the start and the tests), messages by
// reflection, Instantiate/Destroy, coroutines and yield instructions, Time, Input, KeyCode, Touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the player loop for the start and the tests. One Frame(): time advances, pending Starts, fixed steps
    /// (FixedUpdate), pending Starts, Update, coroutines, LateUpdate, WaitForEndOfFrame, destroys,
    /// pending scene load, then Input's Down/Up flags clear.
    /// </summary>
    public static partial class UnityHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        static bool building;
        static readonly List<Component> pendingStarts = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static string dataPath;

        public static List<string> Log { get; } = new List<string>();
        public static List<string> Errors { get; } = new List<string>();
        public static bool Echo { get; set; }
        public static float FrameTime { get; set; } = 0.02f;

        /// <summary>Application.persistentDataPath (default: a temp folder made once per process).</summary>
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = Path.Combine(Path.GetTempPath(), "unityhost-" + Environment.ProcessId);
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; PlayerPrefs.Unload(); }
        }

        /// <summary>A new empty world: objects dropped silently, scenes, time, input, PlayerPrefs, Resources and logs cleared.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            SceneManagement.SceneManager.activeName = "";
            pendingScene = null;
            building = false;
            pendingStarts.Clear();
            pendingDestroys.Clear();
            routines.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.Unload();
            Resources.Clear();
            Log.Clear();
            Errors.Clear();
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Frames of FrameTime until seconds have passed (at least one).</summary>
        public static void Step(float seconds)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            try
            {
                if (pendingScene != null) LoadPendingScene();
                // Each frame moves the clocks by the fixed UnityHost.FrameTime, not by measured
                // wall-clock time as in Unity. There is also no Time.maximumDeltaTime cap, so a
                // large FrameTime runs every fixed step it covers within one frame. For example,
                // FrameTime 1 with fixedDeltaTime 0.02 gives 50 FixedUpdate passes.
                Time.Advance(FrameTime);
                RunStarts();
                while (Time.timeScale > 0 && Time.fixedDeltaTime > 0 && Time.m_FixedTime + Time.fixedDeltaTime <= Time.m_Time + 1e-6)
                {
                    Time.m_FixedTime += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Broadcast("FixedUpdate");
                    Time.inFixedStep = false;
                }
                RunStarts();
                Broadcast("Update");
                RunRoutines(false);
                Broadcast("LateUpdate");
                RunRoutines(true);
                RunDestroys();
                if (pendingScene != null) LoadPendingScene();
                Input.EndFrame();
            }
            finally
            {
                Time.inFixedStep = false;
            }
        }

        public static void MouseDown(Vector3 screenPos) { Input.Press(screenPos); }
        public static void MouseMove(Vector3 screenPos) { Input.Move(screenPos); }
        public static void MouseUp(Vector3 screenPos) { Input.Release(screenPos); }
        public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }

        internal static void AddLog(string line, bool error)
        {
            Log.Add(line);
            if (error) Errors.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The most derived method of that name (public or not, inherited) taking at most one parameter.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the message on c if its type has it; an exception is logged and swallowed. True when found.</summary>
        internal static bool Call(Component c, string message, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e, null);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return true;
        }

        internal static void LogException(Exception ex) { AddLog(ex.ToString(), true); }

        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c.live && c.started && !c.destroyed) Call(c, message, null);
            }
        }

        static void RunStarts()
        {
            Component[] list = pendingStarts.ToArray();
            pendingStarts.Clear();
            foreach (Component c in list)
            {
                c.startQueued = false;
                if (c.destroyed || c.started || !c.live) continue;
                c.started = true;
                Call(c, "Start", null);
            }
        }

        // ---- activation: Awake, OnEnable, OnDisable ----

        /// <summary>Brings every component under go up to date with its active state (Awake, OnEnable, OnDisable).</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            if (building || c.destroyed) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
                if (c.destroyed) return;
                active = c.gameObject.activeInHierarchy;
            }
            bool want = active && (!(c is Behaviour b) || b.enabled);
            if (want && !c.live)
            {
                c.live = true;
                Call(c, "OnEnable", null);
                if (!c.started && !c.startQueued)
                {
                    c.startQueued = true;
                    pendingStarts.Add(c);
                }
            }
            else if (!want && c.live)
            {
                c.live = false;
                Call(c, "OnDisable", null);
            }
            if (!active && c is MonoBehaviour mb) StopRoutines(mb, r => true);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null) return;
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.m_Time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> p in pendingDestroys.ToArray())
            {
                if (p.Value > Time.m_Time + 1e-6) continue;
                pendingDestroys.Remove(p);
                DestroyNow(p.Key, true);
            }
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (messages)
                {
                    SendDisable(go);
                    SendDestroy(go);
                }
                go.transform.Attach(null);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (messages && c.live)
                {
                    c.live = false;
                    Call(c, "OnDisable", null);
                }
                if (messages && c.awoken) Call(c, "OnDestroy", null);
                c.gameObject.components.Remove(c);
                Drop(c);
            }
            else obj.destroyed = true;
        }

        static void SendDisable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.live)
                {
                    c.live = false;
                    Call(c, "OnDisable", null);
                }
            foreach (Transform child in go.transform.children.ToArray()) SendDisable(child.gameObject);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && c.awoken) Call(c, "OnDestroy", null);
            foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) Drop(c);
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Drop(Component c)
        {
            c.destroyed = true;
            c.live = false;
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb, r => true);
            }
        }

        // ---- scenes ----

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in objects.ToArray())
                if (!root.destroyed && root.transform.parent == null && !root.asset && !root.dontDestroy) DestroyNow(root, true);
            SceneManagement.SceneManager.activeName = name;
            // An unregistered name still destroys the current scene's roots and makes that name
            // the active scene, now empty, with a warning. Unity instead logs an error and keeps
            // the current scene loaded.
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogWarning("Scene '" + name + "' is not registered: an empty scene is loaded.");
                return;
            }
            // As Unity loads a scene: the whole scene is built, then Awake/OnEnable run (Starts on the next frame pass).
            building = true;
            try
            {
                build();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.asset) Refresh(go);
        }

        // ---- Instantiate ----

        static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = asset;
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Vector3 world = src.transform.position;
            Quaternion worldRot = src.transform.rotation;
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            Transform t = copy.transform;
            t.Attach(parent);
            if (parent == null)
            {
                t.position = world;
                t.rotation = worldRot;
            }
            Refresh(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.SetActiveQuiet(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            go.blank = src.blank;
            map[src] = go;
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localEulerAngles = from.localEulerAngles;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
                if (!child.destroyed) CopyTree(child.gameObject, map).transform.Attach(to);
            return go;
        }

        // Every instance field below the engine's base classes: Object references inside the copied tree point at
        // the copies, arrays and lists are copied, delegates and UnityEvents are left as the constructor made them
        // (Unity does not copy listeners added by code).
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            if (!copyFields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                // Every instance field that is not readonly is collected, including private ones
                // without [SerializeField]. Unity's Instantiate copies only serialized fields and
                // leaves the others at the values the constructor gives.
                for (Type t = type; t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !IsUnityEvent(f.FieldType)) list.Add(f);
                fields = copyFields[type] = list.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(from);
                // Other collections (Dictionary, HashSet, ...) stay as the copy's constructor made them, not shared.
                if (value != null && value.GetType().Namespace == "System.Collections.Generic" && !(value is IList)) continue;
                f.SetValue(to, Remap(value, map));
            }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName != null && t.FullName.StartsWith("UnityEngine.Events.UnityEvent")) return true;
            return false;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a)
            {
                Array c = (Array)a.Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList c = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) c.Add(Remap(item, map));
                return c;
            }
            Type type = value?.GetType();
            // MemberwiseClone is a shallow copy, so reference fields inside the copied object
            // still point at the original's objects. Unity's serializer copies serialized nested
            // objects deeply.
            if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))
                return memberwiseClone.Invoke(value, null);   // a [Serializable] class of the project: its own copy
            return value;
        }

        // ---- blank placeholders (DESIGN.md rule 4) ----

        static int fillDepth;

        /// <summary>
        /// A component added to a blank object gets, in each null serialized field (public or [SerializeField], not
        /// [HideInInspector]) of type GameObject or an engine component, a blank child named after the field.
        /// </summary>
        internal static void FillBlankFields(Component c)
        {
            // Unity leaves a null reference field null. Here the field is set to whatever
            // c.transform.Find returns for the field's name. Fills nested more than four deep
            // (fillDepth above 3) return at once and leave their fields null.
            if (fillDepth > 3) return;
            fillDepth++;
            try
            {
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type ft = f.FieldType;
                        bool engineType = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Object).Assembly);
                        if (!engineType || f.IsInitOnly || f.IsDefined(typeof(HideInInspector), true) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (f.GetValue(c) is Object o && o != null) continue;
                        Transform child = c.transform.Find(f.Name);
                        object value = ft == typeof(GameObject) ? child.gameObject : typeof(Transform).IsAssignableFrom(ft) ? child : (object)child.gameObject.GetComponent(ft);
                        if (value != null) f.SetValue(c, value);
                    }
            }
            finally
            {
                fillDepth--;
            }
        }

        // Unity's serializer never leaves a serialized array or List<> of a script null: it is empty until set.
        internal static void EmptySerializedCollections(Component c)
        {
            for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in routines)
                if (co.owner == (object)owner && match(co)) co.done = true;
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    // A coroutine waiting for this one goes on at once, as in Unity.
                    foreach (Coroutine parent in routines.ToArray())
                        if (!parent.done && parent.kind == 3 && parent.waitFor == co) Advance(parent);
                    return;
                }
                object y = top.Current;
                co.frame = Time.frameCount;
                co.waitFor = null;
                co.kind = 0;
                if (y is WaitForSeconds ws)
                {
                    co.kind = 1;
                    co.until = Time.m_Time + ws.seconds;
                }
                else if (y is WaitForEndOfFrame) co.kind = 2;
                else if (y is Coroutine other)
                {
                    if (other.done) continue;
                    co.kind = 3;
                    co.waitFor = other;
                }
                else if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || (co.kind == 2) != endOfFrame) continue;
                bool ready = co.kind == 2 ? co.frame <= Time.frameCount
                    : co.kind == 3 ? co.waitFor.done
                    : co.frame < Time.frameCount && (co.kind == 0 || Time.m_Time + 1e-6 >= co.until);
                if (ready) Advance(co);
            }
            routines.RemoveAll(r => r.done);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind;          // 0 next frame, 1 WaitForSeconds, 2 end of frame, 3 another coroutine
        internal int frame;
        internal double until;
        internal Coroutine waitFor;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                // This wait counts on the simulated realtime clock, which grows by FrameTime each
                // frame whatever timeScale is. Unity counts it on the real wall clock.
                if (until < 0) until = Time.m_Realtime + waitTime;
                if (Time.m_Realtime + 1e-6 < until) return true;
                until = -1;
                return false;
            }
        }
    }

    /// <summary>Simulated clocks: each host frame advances them by UnityHost.FrameTime (scaled by timeScale where Unity does).</summary>
    public static class Time
    {
        internal static double m_Time, m_Realtime, m_FixedTime;
        internal static float m_Delta, m_UnscaledDelta;
        internal static bool inFixedStep;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_Delta; } }
        public static float unscaledDeltaTime { get { return m_UnscaledDelta; } }
        /// <summary>
        /// This value is simulated: the sum of FrameTime over the frames since the last Reset. In
        /// Unity it is wall-clock time since launch.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)m_Realtime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            m_UnscaledDelta = frame;
            m_Realtime += frame;
            m_Delta = frame * timeScale;
            m_Time += m_Delta;
        }

        internal static void Reset()
        {
            m_Time = m_Realtime = m_FixedTime = 0;
            m_Delta = m_UnscaledDelta = 0;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    /// <summary>
    /// Unlike Unity's Touch, this struct carries only fingerId, with no position or phase. A
    /// touch's place is read from mousePosition instead.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
    }

    /// <summary>Mouse and keys as the host sets them; touch 0 mirrors the mouse. Down/Up hold for the next frame only.</summary>
    public static class Input
    {
        static Vector3 m_Mouse;
        static bool held, down, up;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return m_Mouse; } }

        /// <summary>
        /// Only the left button (0) is tracked here. Buttons 1 and 2, which Unity reports, always
        /// answer false in this stub.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>
        /// Unity on desktop reports no touch for the mouse. Here a held, just-pressed or
        /// just-released left button counts as one touch, so touch-driven code also runs from the
        /// host's mouse calls.
        /// </summary>
        public static int touchCount { get { return held || down || up ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0 };
        }

        internal static void Press(Vector3 pos) { m_Mouse = pos; held = down = true; }
        internal static void Move(Vector3 pos) { m_Mouse = pos; }
        internal static void Release(Vector3 pos) { m_Mouse = pos; held = false; up = true; }

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            m_Mouse = Vector3.zero;
        }
    }

    /// <summary>
    /// Only these two keys exist, with the same numeric values as in Unity's KeyCode. Any other key
    /// name does not compile against this stub.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27, A = 97
    }
}
