// Stand-in for the Unity engine (UnityEngine): the player loop and the host's API (EngineHost):
// frames, MonoBehaviour messages, coroutines, Invoke timers, Destroy, level loading, resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the player loop, the scene hook and resources.
    /// </summary>
    public static class EngineHost
    {
        internal sealed class InvokeTimer
        {
            internal readonly MonoBehaviour m_owner;
            internal readonly string m_method;
            internal readonly float m_repeat;
            internal double m_due;
            internal bool m_cancelled;

            internal InvokeTimer(MonoBehaviour owner, string method, double due, float repeat)
            {
                m_owner = owner;
                m_method = method;
                m_due = due;
                m_repeat = repeat;
            }
        }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_others = new List<Object>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();
        internal static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        internal static string s_pendingLevel;
        private static int s_frame;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// Called by Application.LoadLevel (at the end of the frame, after the roots not kept by
        /// DontDestroyOnLoad are destroyed) to build the named scene.
        /// </summary>
        public static Action<string> LoadScene { get; set; }

        /// <summary>
        /// One frame: advance Time, Start what is pending, Update, coroutines, Invoke timers,
        /// LateUpdate, end-of-frame coroutines, pending Destroy, then a pending level load.
        /// </summary>
        public static void Tick(float deltaSeconds)
        {
            s_frame++;
            // The step is taken exactly as given, unlike Unity, which caps deltaTime at
            // Time.maximumDeltaTime.
            Time.s_deltaTime = deltaSeconds;
            Time.s_time += deltaSeconds;
            MonoBehaviour[] all = s_behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_live && !mb.m_started)
                {
                    mb.m_started = true;
                    if (Send(mb, "Start") is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // The frame has no physics step, so FixedUpdate, unlike in Unity, is never sent to any
            // behaviour. OnGUI is never sent either, because only Start, Update and LateUpdate are
            // sent here.
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_live && mb.m_started)
                {
                    Send(mb, "Update");
                }
            }
            RunCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_live && mb.m_started)
                {
                    Send(mb, "LateUpdate");
                }
            }
            RunCoroutines(true);
            for (int i = s_destroyQueue.FindIndex(p => p.Value <= Time.s_time); i >= 0; i = s_destroyQueue.FindIndex(p => p.Value <= Time.s_time))
            {
                Object obj = s_destroyQueue[i].Key;
                s_destroyQueue.RemoveAt(i);
                DestroyNow(obj);
            }
            if (s_pendingLevel is object)
            {
                LoadLevelNow();
            }
            s_objects.RemoveAll(o => o.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
            s_invokes.RemoveAll(t => t.m_cancelled);
        }

        /// <summary>
        /// Makes Resources.Load(path) return the asset. A GameObject (or a component's
        /// GameObject) becomes a prefab: out of the scene, inactive in hierarchy, no messages;
        /// register it before adding behaviours to keep it silent.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            s_resources[path] = asset;
            GameObject go = asset as GameObject ?? (asset as Component)?.m_gameObject;
            if (go is object)
            {
                go.m_asset = true;
                RefreshTree(go);
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_live)
                {
                    Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_live)
                {
                    Send(mb, "OnApplicationQuit");
                }
            }
        }

        /// <summary>
        /// The components of that type (short or full name) on active objects, enabled if they
        /// are behaviours, in creation order.
        /// </summary>
        public static Component[] FindActive(string typeName)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in s_objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_components)
                    {
                        Type t = c.GetType();
                        if ((t.Name == typeName || t.FullName == typeName) && !c.m_destroyed && (!(c is Behaviour b) || b.m_enabled))
                        {
                            found.Add(c);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Destroys every object (running OnDisable/OnDestroy), drops log handlers, the scene
        /// hook, timers, coroutines, resources and PlayerPrefs, and sets the time to 0.
        /// </summary>
        public static void Reset()
        {
            Application.Reset();
            LoadScene = null;
            s_pendingLevel = null;
            foreach (GameObject go in s_objects.ToArray())
            {
                DestroyNow(go);
            }
            foreach (Object o in s_others)
            {
                o.m_destroyed = true;
            }
            s_objects.Clear();
            s_others.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_resources.Clear();
            s_frame = 0;
            Time.s_time = 0.0;
            Time.s_deltaTime = 0f;
            PlayerPrefs.s_values.Clear();
            QualitySettings.s_level = 0;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
        }

        internal static List<GameObject> Roots()
        {
            return s_objects.FindAll(go => !go.m_destroyed && !go.m_asset && go.transform.m_parent is null);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform))
            {
                return UseRectTransform(go);
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(r.m_type) is null)
                {
                    AddComponent(go, r.m_type);
                }
            }
            Component c = CreateComponent(go, type);
            Cloner.FillSerialized(c, 0);
            Refresh(c as Behaviour);
            return c;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_behaviours.Add(mb);
            }
            return c;
        }

        private static RectTransform UseRectTransform(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform rect)
            {
                return rect;
            }
            RectTransform t = new RectTransform();
            t.m_gameObject = go;
            t.m_localPosition = old.m_localPosition;
            t.m_localRotation = old.m_localRotation;
            t.m_localScale = old.m_localScale;
            t.m_parent = old.m_parent;
            if (t.m_parent is object)
            {
                t.m_parent.m_children[t.m_parent.m_children.IndexOf(old)] = t;
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = t;
                t.m_children.Add(child);
            }
            old.m_children.Clear();
            old.m_destroyed = true;
            go.m_components[0] = t;
            return t;
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb is null || mb.m_destroyed)
            {
                return;
            }
            bool active = !mb.m_dying && mb.m_gameObject.activeInHierarchy;
            if (active && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
                active = !mb.m_dying && mb.m_gameObject.activeInHierarchy;
            }
            bool live = active && mb.m_enabled;
            if (live != mb.m_live)
            {
                mb.m_live = live;
                Send(mb, live ? "OnEnable" : "OnDisable");
            }
            if (!active)
            {
                StopCoroutines(mb);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Refresh(c as Behaviour);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                RefreshTree(child.m_gameObject);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || obj.m_dying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.m_dying = true;
                RefreshTree(go);
                SendDestroy(go);
                Transform t = go.transform;
                t.m_parent?.m_children.Remove(t);
                t.m_parent = null;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform on its own is silently ignored here, whereas Unity
                // refuses it and logs an error.
                if (!(c is Transform))
                {
                    DestroyComponent(c, true);
                }
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            // Every OnDestroy still finds the object's other components, as in Unity.
            Component[] components = go.m_components.ToArray();
            foreach (Component c in components)
            {
                DestroyComponent(c, false);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                SendDestroy(child.m_gameObject);
            }
            foreach (Component c in components)
            {
                c.m_destroyed = true;
            }
            go.m_destroyed = true;
        }

        private static void DestroyComponent(Component c, bool alone)
        {
            c.m_dying = true;
            if (c is MonoBehaviour mb)
            {
                if (alone)
                {
                    Refresh(mb);
                }
                if (mb.m_awoken)
                {
                    Send(mb, "OnDestroy");
                }
                StopCoroutines(mb);
                CancelInvokes(mb, null);
            }
            if (alone)
            {
                c.m_destroyed = true;
                c.m_gameObject.m_components.Remove(c);
            }
        }

        private static void LoadLevelNow()
        {
            string level = s_pendingLevel;
            s_pendingLevel = null;
            foreach (GameObject go in Roots())
            {
                if (!go.m_keep)
                {
                    DestroyNow(go);
                }
            }
            Application.s_loadedLevelName = level;
            LoadScene?.Invoke(level);
        }

        /// <summary>Calls a message by name; an exception is logged, as Unity does.</summary>
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m is null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_methods.TryGetValue((type, name, argCount), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found is null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[(type, name, argCount)] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_dying || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner);
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == owner)
                {
                    c.m_done = true;
                }
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer t in s_invokes)
            {
                if (t.m_owner == owner && (method is null || t.m_method == method))
                {
                    t.m_cancelled = true;
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && Ready(c, endOfFrame))
                {
                    Step(c);
                }
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object wait = c.m_wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || c.m_frame >= s_frame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.s_time >= c.m_resumeAt;
            }
            if (wait is AsyncOperation op)
            {
                return op.isDone;
            }
            if (wait is Coroutine other)
            {
                return other.m_done;
            }
            return true;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.m_done = true;
                    Debug.LogException(e);
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!more)
                {
                    c.m_stack.Pop();
                    c.m_done = c.m_stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.m_wait = y;
                c.m_frame = s_frame;
                if (y is WaitForSeconds w)
                {
                    c.m_resumeAt = Time.s_time + w.m_seconds;
                }
                return;
            }
        }

        /// <summary>Runs due timers; a repeating timer catches up on every period that passed.</summary>
        private static void RunInvokes()
        {
            foreach (InvokeTimer t in s_invokes.ToArray())
            {
                while (!t.m_cancelled && t.m_due <= Time.s_time)
                {
                    if (t.m_repeat <= 0f || t.m_owner.m_destroyed)
                    {
                        t.m_cancelled = true;
                    }
                    if (!t.m_owner.m_destroyed)
                    {
                        Send(t.m_owner, t.m_method);
                    }
                    t.m_due += t.m_repeat;
                }
            }
        }
    }
}
