// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, Component,
// Transform, MonoBehaviour, ScriptableObject), coroutine types, Instantiate/Destroy. The player
// loop is in UnityHost.cs. A plain stand-in, not an engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and is false in
    /// a condition, as in Unity.
    /// </summary>
    public class Object
    {
        private static int s_nextId;
        private int m_instanceId = ++s_nextId;
        private string m_name;
        internal bool m_dying;
        internal bool m_destroyed;

        public Object()
        {
            if (!(this is GameObject) && !(this is Component))
            {
                EngineHost.s_others.Add(this);
            }
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (o is null && !(other is null)) ? false : this == o;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object o)
        {
            return o is null || o.m_destroyed;
        }

        /// <summary>Destroys at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                EngineHost.s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        /// <summary>Keeps the root of the object's hierarchy when a level is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
            if (go is object)
            {
                Transform t = go.transform;
                while (t.m_parent is object)
                {
                    t = t.m_parent;
                }
                t.m_gameObject.m_keep = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, true, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_asset;
        internal bool m_keep;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            EngineHost.s_objects.Add(this);
        }

        /// <summary>
        /// This stub accepts any string as a tag, while Unity throws when a tag that is not defined
        /// in the Tag Manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        /// <summary>False for registered resources (prefabs), as for Unity's prefab assets.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_asset || m_dying || m_destroyed)
                {
                    return false;
                }
                Transform parent = transform.m_parent;
                return parent is null || parent.m_gameObject.activeInHierarchy;
            }
        }

        /// <summary>Runs OnEnable/OnDisable (and a first Awake) on what changes state.</summary>
        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                EngineHost.RefreshTree(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T found && !c.m_destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>Searches this object and its active descendants, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found is object)
            {
                return found;
            }
            foreach (Transform child in transform.m_children)
            {
                found = child.m_gameObject.GetComponentInChildren<T>();
                if (found is object)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Adds the RequireComponent types first; Awake and OnEnable run at once when the object
        /// is active. Adding RectTransform replaces the Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return EngineHost.AddComponent(this, componentType);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }
    }

    /// <summary>
    /// Position, rotation and scale are stored locally; the world values are computed through
    /// the parents.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException saying the Transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public int GetSiblingIndex()
        {
            return m_parent is null ? EngineHost.Roots().IndexOf(m_gameObject) : m_parent.m_children.IndexOf(this);
        }

        /// <summary>Finds a descendant by name or by a path such as "a/b".</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.Find(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// With worldPositionStays the world position and rotation are kept, otherwise the local
        /// ones. Moving under an inactive parent disables, as in Unity.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p is null || p.m_destroyed ? null : p;
            m_parent?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            EngineHost.RefreshTree(m_gameObject);
        }

        /// <summary>
        /// Internal in this stub, while Unity's Transform.TransformPoint is public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent is null ? q : m_parent.TransformPoint(q);
        }

        /// <summary>
        /// Internal in this stub, while Unity's Transform.InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_parent is null ? p : m_parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(m_localRotation) * (q - m_localPosition);
            return new Vector3(Div(q.x, m_localScale.x), Div(q.y, m_localScale.y), Div(q.z, m_localScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    /// <summary>The Transform of UI objects. Add it with AddComponent to turn a Transform into one.</summary>
    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    EngineHost.Refresh(this);
                }
            }
        }
    }

    /// <summary>
    /// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
    /// OnApplicationPause, OnApplicationQuit) are found by name, public or not.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_live;
        internal bool m_started;

        /// <summary>Runs the routine up to its first yield at once; null if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is object)
            {
                routine.m_done = true;
            }
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.s_invokes.Add(new EngineHost.InvokeTimer(this, methodName, Time.s_time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.s_invokes.Add(new EngineHost.InvokeTimer(this, methodName, Time.s_time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.s_invokes.Exists(t => t.m_owner == this && t.m_method == methodName && !t.m_cancelled);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = string.Empty;
            return so;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;

        public bool isDone
        {
            get { return m_done; }
        }
    }

    /// <summary>A running coroutine; nested IEnumerators run on its stack.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal double m_resumeAt;
        internal int m_frame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner)
        {
            m_owner = owner;
        }
    }

    /// <summary>
    /// Instantiate: clones a GameObject hierarchy with its components. Fields are copied as
    /// Unity serializes them (user types: public fields of serializable types; engine types:
    /// their stored state), and references into the cloned hierarchy point to the clones.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
            if (source is null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, 0);
                    if (from is Behaviour b)
                    {
                        ((Behaviour)pair.Value).m_enabled = b.m_enabled;
                    }
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.m_localPosition = place ? position : source.transform.position;
            root.transform.m_localRotation = place ? rotation : source.transform.rotation;
            EngineHost.RefreshTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            GameObject go = new GameObject(source.name, from is RectTransform);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.isStatic = source.isStatic;
            Transform t = go.transform;
            t.m_localPosition = from.m_localPosition;
            t.m_localRotation = from.m_localRotation;
            t.m_localScale = from.m_localScale;
            if (parent is object)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            map[source] = go;
            map[from] = t;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                {
                    map[c] = EngineHost.CreateComponent(go, c.GetType());
                }
            }
            foreach (Transform child in from.m_children)
            {
                CloneTree(child.m_gameObject, t, map);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
            }
        }

        private static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map is object && map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (v is Array a)
            {
                Array b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    b.SetValue(Copy(a.GetValue(i), map, depth), i);
                }
                return b;
            }
            if (depth > 10)
            {
                return null;
            }
            object copy = Activator.CreateInstance(t, true);
            if (v is IList list)
            {
                foreach (object e in list)
                {
                    ((IList)copy).Add(Copy(e, map, depth));
                }
            }
            else
            {
                CopyFields(v, copy, map, depth + 1);
            }
            return copy;
        }

        /// <summary>
        /// Gives null arrays, lists and serializable classes of a new component their empty
        /// values, as Unity's serializer does.
        /// </summary>
        internal static void FillSerialized(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (depth > 10 || f.DeclaringType.Assembly == typeof(Object).Assembly || t.IsValueType
                    || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || f.GetValue(target) is object)
                {
                    continue;
                }
                if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (!t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is object)
                {
                    object v = Activator.CreateInstance(t, true);
                    FillSerialized(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        private static List<FieldInfo> Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out List<FieldInfo> list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] is how Unity marks fields it does not copy
                    // Only public fields of user types are copied here, while Unity also
                    // serializes private fields marked [SerializeField], so such fields keep their
                    // defaults in a clone made by this stub.
                    if (!f.IsInitOnly && !f.IsNotSerialized && (engine || (f.IsPublic && IsSerializable(f.FieldType))))
#pragma warning restore SYSLIB0050
                    {
                        list.Add(f);
                    }
                }
            }
            s_fields[type] = list;
            return list;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? string.Empty).StartsWith("System"))
            {
                return false;
            }
#pragma warning disable SYSLIB0050 // [Serializable] is how Unity marks serializable classes
            return (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
        }
    }
}
