// Stand-in for the Unity engine (UnityEngine) written for this project, since Unity can't run here:
// Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, scenes and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum Space { Self = 1 }

    public class Object
    {
        static int nextId;
        readonly int m_Id = ++nextId;
        string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public override int GetHashCode() { return m_Id; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static Object Instantiate(Object original) { return UnityHost.Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return UnityHost.Clone(original, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        /// <summary>Destroyed at the end of the frame (after t seconds of scaled time).</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { UnityHost.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { UnityHost.DestroyNow(obj, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in UnityHost.objects)
            {
                if (go.destroyed || go.IsAsset || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform m_Transform;
        bool m_Active = true;
        internal bool blank;           // a placeholder made for missing scene/prefab content (DESIGN.md rules 1-6)
        internal bool asset;           // a prefab root (Resources): not in the scene until instantiated
        internal bool dontDestroy;

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.gameObject = this;
            components.Add(m_Transform);
            UnityHost.objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || destroyed) return false;
                Transform p = m_Transform.parent;
                return p == null ? !asset : p.gameObject.activeInHierarchy;
            }
        }
        internal bool IsAsset { get { return m_Transform.root.gameObject.asset; } }

        // Active as GetComponentInChildren/InParent see it: a prefab asset's objects count by their own active flags.
        bool ActiveChain
        {
            get
            {
                Transform p = m_Transform.parent;
                return m_Active && !destroyed && (p == null || p.gameObject.ActiveChain);
            }
        }
        public GameObject gameObject { get { return this; } }

        public SceneManagement.Scene scene
        {
            get
            {
                GameObject root = m_Transform.root.gameObject;
                if (root.asset) return new SceneManagement.Scene(null);
                if (root.dontDestroy) return new SceneManagement.Scene("DontDestroyOnLoad");
                return SceneManagement.SceneManager.GetActiveScene();
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            UnityHost.Refresh(this);
        }

        internal void SetActiveQuiet(bool value) { m_Active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type rt = req.m_Type0;
                if (rt != null && !rt.IsAbstract && Find(rt) == null) AddComponent(rt);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            UnityHost.EmptySerializedCollections(c);
            if (blank) UnityHost.FillBlankFields(c);
            if (blank && c is Animation anim) anim.clip = new AnimationClip { name = name };
            UnityHost.RefreshComponent(c);
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            // Unity returns null when the object has no such component; on a blank placeholder
            // this stub adds one of any concrete Component type and returns it instead.
            if (c == null && blank && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) && !destroyed)
                c = AddComponent(type);
            return c;
        }

        public T[] GetComponents<T>() { return ToArray<T>(GetComponents(typeof(T))); }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(type, includeInactive, list, false);
            return list.ToArray();
        }

        bool Collect(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain) return false;
            foreach (Component c in components)
            {
                if (!type.IsInstanceOfType(c) || c.destroyed) continue;
                list.Add(c);
                if (firstOnly) return true;
            }
            foreach (Transform child in m_Transform.children)
                if (child.gameObject.Collect(type, includeInactive, list, firstOnly) && firstOnly) return true;
            return false;
        }

        static T[] ToArray<T>(Component[] found)
        {
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        /// <summary>Calls the method on every MonoBehaviour of this object (disabled ones too, as Unity), if it is active.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && UnityHost.Call(c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object with this name, or with this path ("a/b", "/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in UnityHost.objects)
            {
                if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started, startQueued;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal override string GetName() { return gameObject != null ? gameObject.name : base.GetName(); }
        internal override void SetName(string value) { if (gameObject != null) gameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null) UnityHost.RefreshComponent(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = UnityHost.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return UnityHost.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(string methodName) { UnityHost.StopRoutines(this, r => r.methodName == methodName); }
    }

    /// <summary>Hierarchy and values. position = parent's position + localPosition (no rotation or scale composed).</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalEuler;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localEulerAngles
        {
            // Reads back exactly what was set, so (0, -90, 0) stays -90 here, while Unity reports
            // the angles in 0 to 360 and would give 270.
            get { return m_LocalEuler; }
            set { m_LocalEuler = value; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(m_LocalEuler); }
            set { m_LocalEuler = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return m_Parent == null ? m_LocalEuler : rotation.eulerAngles; }
            set { if (m_Parent == null) m_LocalEuler = value; else rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRot = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRot;
            }
            UnityHost.Refresh(gameObject);
        }

        // Moves this transform under parent (last) without messages or value changes.
        internal void Attach(Transform parent)
        {
            for (Transform t = parent; t != null; t = t.m_Parent)
                if (t == this) return;
            if (parent == m_Parent) return;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        List<Transform> Siblings { get { return m_Parent != null ? m_Parent.children : null; } }

        /// <summary>On a blank placeholder, a missing child index is made of blank children too (DESIGN.md rule 1).</summary>
        public Transform GetChild(int index)
        {
            while (gameObject.blank && index >= children.Count)
            {
                GameObject go = new GameObject(children.Count.ToString());
                go.blank = true;
                go.transform.Attach(this);
            }
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>
        /// The child at this path ("a/b"). A missing path is made of blank placeholder objects (DESIGN.md rule 1).
        /// Rule 5: a blank object named like one of the project's MonoBehaviours (e.g. "GiftPanel", "LuckPanel",
        /// "TipWindow") carries that script, as a blank prefab does (rule 3), and starts inactive: the code that
        /// looks it up shows it itself.
        /// </summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("n");
            Transform cur = this;
            foreach (string seg in n.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in cur.children)
                    if (child.gameObject.name == seg && !child.destroyed) { next = child; break; }
                // Unity's Transform.Find returns null when a segment has no matching child; this
                // stub builds a placeholder instead, so a non-empty path never gives null.
                if (next == null)
                {
                    GameObject go = new GameObject(seg);
                    go.blank = true;
                    go.layer = cur.gameObject.layer;
                    go.transform.Attach(cur);
                    Type script = Resources.FindScript(seg);
                    if (script != null)
                    {
                        go.SetActive(false);
                        go.AddComponent(script);
                    }
                    next = go.transform;
                }
                cur = next;
            }
            return cur;
        }

        /// <summary>
        /// Every root transform reports 0 here, and SetSiblingIndex leaves roots where they are,
        /// while Unity gives and changes a root's place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return Siblings == null ? 0 : Siblings.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            // relativeTo is ignored, so every call moves along the transform's own rotated axes,
            // as Unity does only for Space.Self.
            position += rotation * translation;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    /// <summary>Every object's transform is a RectTransform here; anchoredPosition is localPosition's x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's attribute can also name a second and third required type (m_Type1, m_Type2);
        /// this stub holds one type, so AddComponent adds at most one per attribute.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;

        internal Scene(string name) { m_Name = name; }

        public string name { get { return m_Name; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            if (m_Name == null) return roots.ToArray();
            bool ddol = m_Name == "DontDestroyOnLoad";
            foreach (GameObject go in UnityHost.objects)
                if (!go.destroyed && go.transform.parent == null && !go.asset && go.dontDestroy == ddol) roots.Add(go);
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        internal static string activeName = "";

        public static Scene GetActiveScene() { return new Scene(activeName); }

        /// <summary>Loads at the end of the frame (or, called between frames, at the start of the next one).</summary>
        public static void LoadScene(string sceneName) { UnityHost.pendingScene = sceneName; }
    }
}
