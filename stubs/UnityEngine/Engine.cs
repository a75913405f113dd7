// Stand-in for the Unity engine: the scene, the frame loop and the lifecycle the engine runs for scripts.
// Not part of the engine's API: the host registers its scene builder here, loads it and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the scene; Application.LoadLevel runs it again after clearing the scene.</summary>
        public static Action SceneBuilder;
        public static bool QuitRequested;
        /// <summary>Exceptions thrown by scripts, logged and swallowed as the engine does.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static int frame;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static bool loading, loadPending;
        internal static GameObject touched;
        internal static int touchFrame = -1;

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        public static void LoadScene()
        {
            loadPending = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            loading = true;
            int first = objects.Count;
            try
            {
                SceneBuilder?.Invoke();
            }
            finally
            {
                loading = false;
            }
            Network.NumberSceneViews(objects.GetRange(first, objects.Count - first));
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                if (go.transform.parent == null)
                {
                    Activate(go);
                }
            }
        }

        /// <summary>The engine's quit: every active script gets OnDisable as the scene goes; a scene load asked for meanwhile is not carried out.</summary>
        public static void Quit()
        {
            // Quitting only sends OnDisable; OnApplicationQuit and OnDestroy are never sent,
            // unlike Unity, which sends OnApplicationQuit to every object and then destroys the
            // scene.
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
            }
            loadPending = false;
        }

        internal static void RequestLoad()
        {
            loadPending = true;
        }

        /// <summary>Drops every object, kept ones too, and the network session (tests).</summary>
        public static void Reset()
        {
            Network.Shutdown();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            timers.Clear();
            toDestroy.Clear();
            Errors.Clear();
            Time.timeScale = 1f;
            Time.scaled = 0f;
            QuitRequested = false;
            loadPending = false;
            touched = null;
        }

        /// <summary>The host's touch: next frame the mouse button is down and the ray hits this object.</summary>
        public static void Touch(GameObject go)
        {
            touched = go;
            touchFrame = frame + 1;
        }

        /// <summary>Steps frames of dt until that much time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt)
            {
                Step(dt);
            }
        }

        /// <summary>One frame: network messages, Starts, physics, Updates, coroutines and Invokes that are due, destroys.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.frameStep = seconds;
            Time.scaled += Time.deltaTime;
            Network.Poll();
            foreach (MonoBehaviour b in pendingStarts.ToArray())
            {
                if (b.destroyed)
                {
                    pendingStarts.Remove(b);
                }
                else if (b.EnabledFlag && b.gameObject.activeInHierarchy)
                {
                    pendingStarts.Remove(b);
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody body)
                    {
                        // Each body integrates once per frame over the frame's scaled deltaTime,
                        // unlike Unity, which steps physics at a fixed timestep and so may run
                        // zero or several steps in one frame.
                        body.Integrate(Time.deltaTime);
                    }
                }
            }
            // Only Update is sent each frame; FixedUpdate and LateUpdate never are, unlike Unity,
            // which calls FixedUpdate with its physics steps and LateUpdate after all Updates.
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.started && b.EnabledFlag && go.activeInHierarchy && !b.destroyed)
                    {
                        Send(b, "Update");
                    }
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !(co.waitFor is Coroutine) && IsDue(co))
                {
                    Resume(co);
                }
            }
            foreach (KeyValuePair<float, Action> timer in timers.ToArray())
            {
                if (timer.Key <= Time.time)
                {
                    timers.Remove(timer);
                    timer.Value();
                }
            }
            foreach (Object o in toDestroy.ToArray())
            {
                toDestroy.Remove(o);
                DestroyNow(o);
            }
            if (loadPending)
            {
                LoadScene();
            }
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t <= 0f)
            {
                toDestroy.Add(o);
            }
            else
            {
                After(t, () => DestroyNow(o));
            }
        }

        static void After(float t, Action a)
        {
            timers.Add(new KeyValuePair<float, Action>(Time.time + t, a));
        }

        /// <summary>
        /// Destroying sends OnDisable to each script that had OnEnable, but never OnDestroy, unlike
        /// Unity, which calls OnDestroy on every script of a destroyed component or object after
        /// its OnDisable.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o == null)
            {
                return;
            }
            if (o is Component c)
            {
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
                StopCoroutines(c as MonoBehaviour);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
            {
                Activate(go);
            }
            else if (wasActive && !now)
            {
                Deactivate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
                StopCoroutines(c as MonoBehaviour);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        /// <summary>Awake once, then OnEnable while enabled; Start is queued for the next frame.</summary>
        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || loading || b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.EnabledFlag && !b.enableSent && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
                if (b is MonoBehaviour m && !m.started && !pendingStarts.Contains(m))
                {
                    pendingStarts.Add(m);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name)
                        {
                            m = candidate;
                            break;
                        }
                    }
                }
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls a message by name, public or private, passing the argument when the method takes one.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null)
            {
                return;
            }
            Call(c, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e.ToString());
            Console.WriteLine("Exception: " + e);
        }

        /// <summary>Sends a message to every active MonoBehaviour (the network's messages).</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    Send(c, message, args);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.routine = routine;
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        static bool IsDue(Coroutine co)
        {
            if (co.waitFor is WaitForSeconds)
            {
                return Time.time >= co.resumeTime;
            }
            if (co.waitFor is WWW www)
            {
                return www.isDone;
            }
            return frame >= co.resumeFrame;
        }

        static void Resume(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Fail(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object current = co.routine.Current;
            co.waitFor = current;
            co.resumeFrame = frame + 1;
            if (current is WaitForSeconds w)
            {
                co.resumeTime = Time.time + w.seconds;
            }
            else if (current is Coroutine inner)
            {
                if (inner.done)
                {
                    co.waitFor = null;
                }
                else
                {
                    inner.waiter = co;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine waiter = co.waiter;
            co.waiter = null;
            if (waiter != null && !waiter.done)
            {
                Resume(waiter);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null)
            {
                return;
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner)
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float t)
        {
            After(t, () =>
            {
                if (!owner.destroyed)
                {
                    Send(owner, methodName);
                }
            });
        }

        /// <summary>Instantiate: a copy at the root with its children and every component's public fields.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeWake)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(source, map, sources);
            copy.name = source.name + "(Clone)";
            foreach (Component s in sources)
            {
                CopyFields(s, (Component)map[s], map);
            }
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            beforeWake?.Invoke(copy);
            Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.localPosition = source.transform.localPosition;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)n).EnabledFlag = b.EnabledFlag;
                }
                go.Attach(n);
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, sources);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of game scripts are skipped even when marked SerializeField,
                    // and public fields of any type are copied, unlike Unity, whose Instantiate
                    // copies exactly the serialized fields, public or SerializeField; only engine
                    // types here have their private fields copied too.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(engineType || f.IsPublic))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Objects outside the cloned hierarchy, including instances of serializable classes
            // held in fields, are shared by reference, unlike Unity, which gives the clone its own
            // copy of such nested serializable data.
            return value;
        }
    }
}
