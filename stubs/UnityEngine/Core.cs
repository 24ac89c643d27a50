// A plain stand-in for Unity, not Unity: objects, components, transforms and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 52 }
    /// <summary>
    /// Space has only Self; Unity's Space.World does not exist here.
    /// </summary>
    public enum Space { Self }

    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public string name { get { return NameOf(); } set { SetName(value); } }
        public HideFlags hideFlags { get; set; }

        internal virtual string NameOf() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// Marks the root of the target's hierarchy, where Unity acts only on root objects and
        /// warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_DontDestroy;
        internal bool m_Prefab;
        string m_Name;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            AddComponent(typeof(Transform));
            Engine.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal override string NameOf() { return m_Name; }
        internal override void SetName(string value) { m_Name = value; }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_Active && (transform.parent == null ? !m_Prefab : transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent when activation changes; only scripts not yet awoken
        /// get Awake, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_Active = value;
            if (!was && activeInHierarchy) Engine.WakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            if (c is MonoBehaviour) Engine.Deserialize(c);
            m_Components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed); }
        public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform.m_Children) Collect(child.gameObject, includeInactive, found);
        }
        /// <summary>
        /// Walks up through inactive objects too, where Unity's GetComponentInParent skips them
        /// unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                GameObject root = Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                return root == null ? null : root.transform.Find(parts[1])?.gameObject;
            }
            return Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array here and null from FindGameObjectWithTag,
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } }
        internal override string NameOf() { return m_GameObject.name; }
        internal override void SetName(string value) { m_GameObject.name = value; }

        public bool CompareTag(string t) { return m_GameObject.tag == t; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        // The text view asks each component what it shows; null shows nothing.
        internal virtual string Describe() { return null; }
        // Called once a frame after coroutines, for engine-side components that advance with time.
        internal virtual void Tick(float dt) { }
        // Called on a clone once its fields are copied from the original.
        internal virtual void OnCloned() { }
        // Whether the component takes part in the frame loop and in physics.
        internal virtual bool Live { get { return !m_Destroyed && m_GameObject.activeInHierarchy; } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && Live; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, at = Time.time + time }); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (p != null && gameObject.activeInHierarchy) Engine.WakeHierarchy(gameObject);
        }

        public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public Transform GetChild(int index) { return m_Children[index]; }
        public int GetSiblingIndex() { return m_Parent == null ? Engine.Live().Where(g => g.transform.m_Parent == null).ToList().IndexOf(gameObject) : m_Parent.m_Children.IndexOf(this); }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => !c.m_Destroyed && c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
        internal object waitFor;
        internal bool done;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Frames always last a sixtieth of a second (0.02 during FixedUpdate), unlike Unity's
        /// measured deltaTime.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        // Recorded so the host can end the run.
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only records the request and logs it, and Run stops there, while in Unity the player
        /// closes.
        /// </summary>
        public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads only a text file named path plus .txt from a Resources folder beside the program,
        /// as a TextAsset, or gives null; Unity loads any asset type from the project's Resources
        /// folders.
        /// </summary>
        public static Object Load(string path)
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return System.IO.File.Exists(file) ? new TextAsset(System.IO.File.ReadAllText(file)) { name = path } : null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    /// <summary>
    /// Header and Range drop their arguments here, where Unity keeps them in public fields such as
    /// header, min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }

    // Host side: the engine's loop. The host builds scenes, drives input and calls Frame().
    public static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Component> unawoken = new List<Component>();
        static int s_Building;
        static float s_FixedTime;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Host side: marks a root object as a prefab asset, kept out of the scene and never woken; Instantiate makes live copies.
        public static GameObject Prefab(GameObject g) { g.m_Prefab = true; return g; }


        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.m_Destroyed).ToList(); }

        // Clears every object and all timing, as at a fresh start.
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); unawoken.Clear();
            s_Building = 0; s_FixedTime = 0; Time.time = 0; Time.frameCount = 0; Time.deltaTime = 1f / 60f;
            Application.quitRequested = false;
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Physics.Reset();
            GUI.Reset();
        }

        // Objects made inside Build are woken together once it returns, as a scene is deserialized first.
        public static void Build(Action build)
        {
            s_Building++;
            try { build(); }
            finally { s_Building--; }
            if (s_Building == 0) WakePending();
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour)
            {
                unawoken.Add(c);
                if (s_Building == 0) WakePending();
            }
        }

        // A script's serialized lists, arrays and strings are never null, as Unity deserializes them.
        internal static void Deserialize(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only string, array and List<T> fields are filled in; a field of a
                    // serializable class type stays null, where Unity creates an instance for it.
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        internal static void WakeHierarchy(GameObject g) { if (s_Building == 0) WakePending(); }

        static void WakePending()
        {
            foreach (MonoBehaviour m in unawoken.ToList())
            {
                if (m.m_Destroyed) { unawoken.Remove(m); continue; }
                if (!m.gameObject.activeInHierarchy || m.m_Awoken) continue;
                unawoken.Remove(m);
                m.m_Awoken = true;
                Call(m, "Awake");
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            GUI.Reset();
            StartPending();
            while (s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = 1f / 60f;
            }
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines();
            foreach (Component c in Live().SelectMany(g => g.m_Components).ToList())
                if (c.Live) c.Tick(Time.deltaTime);
            ForEachBehaviour("LateUpdate");
            // OnGUI is called once a frame here, where Unity calls it once for each GUI event,
            // layout and repaint at least.
            ForEachBehaviour("OnGUI");
            Input.EndFrame();
            EndOfFrame();
        }

        // Runs frames for the given game time.
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 60f);
            for (int i = 0; i < frames && !Application.quitRequested; i++) Frame();
        }

        static void StartPending()
        {
            foreach (MonoBehaviour m in Behaviours())
                if (!m.m_Started && m.m_Awoken && m.enabled && m.Live)
                {
                    m.m_Started = true;
                    Call(m, "Start");
                }
        }

        static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToList(); }

        static void ForEachBehaviour(string message)
        {
            foreach (MonoBehaviour m in Behaviours())
            {
                if (!m.enabled || !m.Live || !m.m_Awoken) continue;
                if (!m.m_Started) { m.m_Started = true; Call(m, "Start"); }
                Call(m, message);
            }
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (!i.owner) continue;
                MethodInfo mi = FindMethod(i.owner.GetType(), i.method, 0);
                if (mi == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else mi.Invoke(i.owner, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { c.done = true; LogException(e); return; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.waitFor = null;
            c.resumeAt = Time.time;
            c.resumeFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.m_Seconds;
            else if (y is Coroutine inner) c.waitFor = inner;
            else if (y is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.waitFor is Coroutine inner) { if (!inner.done) continue; }
                else if (Time.frameCount < c.resumeFrame || Time.time + 1e-5f < c.resumeAt) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueDestroy(Object o, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Destroying a Transform destroys its whole GameObject here, where Unity refuses with an
        /// error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.m_Children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.m_Components.ToList()) if (!(c is Transform)) DestroyNow(c);
                g.m_Destroyed = true;
                if (g.transform.m_Parent != null) g.transform.m_Parent.m_Children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour m && m.m_Awoken) Call(m, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                coroutines.Where(k => k.owner == c).ToList().ForEach(k => k.done = true);
            }
            else o.m_Destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            s_Methods[key] = found;
            return found;
        }

        // Calls a message method by name, whatever its access; a method that takes the argument gets it.
        internal static bool Call(Component target, string message, object arg = null)
        {
            MethodInfo mi = FindMethod(target.GetType(), message, 1);
            object[] args = { arg };
            if (mi == null || (arg != null && !mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
            {
                mi = FindMethod(target.GetType(), message, 0);
                args = null;
            }
            if (mi == null) return false;
            try
            {
                object result = mi.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour m) StartCoroutine(m, e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static bool Send(GameObject g, string message, object arg)
        {
            bool any = false;
            foreach (MonoBehaviour m in g.m_Components.OfType<MonoBehaviour>().ToList())
                if (!m.m_Destroyed) any |= Call(m, message, arg);
            return any;
        }

        // Engine messages go to the enabled scripts of an active object, as Unity sends them.
        internal static void Message(GameObject g, string message, object arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.m_Components.OfType<MonoBehaviour>().ToList())
                if (!m.m_Destroyed && m.enabled && m.m_Awoken) Call(m, message, arg);
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        public static bool rethrow;
        static void LogException(Exception e)
        {
            if (rethrow) throw new Exception("script exception", e);
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            s_Building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) { CopyFields(from, (Component)pair.Value, map); ((Component)pair.Value).OnCloned(); }
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            }
            finally { s_Building--; }
            if (s_Building == 0) WakePending();
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, m_Active = source.m_Active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                map[c] = cc;
                if (cc is MonoBehaviour) unawoken.Add(cc);
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // All fields are copied, private unserialized ones too, where Unity's
                    // Instantiate copies only serialized fields and leaves the rest at their
                    // initial values.
                    if (f.Name == "m_Awoken" || f.Name == "m_Started" || f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && !(a.GetType().GetElementType().IsValueType))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Array valueArray) return valueArray.Clone();
            return value;
        }
    }
}
