// Plain stand-in for the Unity engine (not rebuilt here): the player loop. Host is the stand-in's own
// API for the start program and the tests: build a scene, step frames, feed input, reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> unawoken = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static readonly Dictionary<Component, long> sequence = new Dictionary<Component, long>(ReferenceEqualityComparer.Instance);
        static long nextSequence;
        static int deferDepth;

        /// <summary>The clips given to PlayOneShot since the host last cleared this list.</summary>
        public static readonly List<AudioClip> OneShots = new List<AudioClip>();

        /// <summary>Builds a scene: the objects made inside get Awake/OnEnable, in execution order, once
        /// it is complete; then the [RuntimeInitializeOnLoadMethod] methods run.</summary>
        public static void BuildScene(Action build)
        {
            using (DeferMessages())
            {
                build();
            }
            foreach (MethodInfo m in RuntimeInitializeMethods())
            {
                m.Invoke(null, null);
            }
        }

        /// <summary>Marks a GameObject as a prefab asset: kept out of the scene (no messages, no
        /// physics), its clones are ordinary scene objects.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            List<MonoBehaviour> snapshot = Sorted();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Run(snapshot, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    continue;
                }
                c.Tick();
                if (c.done)
                {
                    coroutines.Remove(c);
                    c.owner.routines.Remove(c);
                }
            }
            Run(snapshot, "LateUpdate");
            foreach (KeyValuePair<Object, float> item in destroyQueue.ToArray())
            {
                if (item.Value <= Time.time)
                {
                    destroyQueue.Remove(item);
                    Object.DestroyImmediate(item.Key);
                }
            }
        }

        public static void SetMouse(Vector3 position)
        {
            Input.hostMouse = position;
        }

        /// <summary>Holds these inputs (button names or KeyCode names) during the next frame.</summary>
        public static void Press(params string[] names)
        {
            Input.hostHeld.UnionWith(names);
        }

        /// <summary>Sets the axis of that name during the next frame.</summary>
        public static void SetAxis(string name, float value)
        {
            Input.hostAxes[name] = value;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.SetResolution(width, height, false);
        }

        public static string DataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        public static bool QuitRequested
        {
            get { return Application.quitting; }
        }

        /// <summary>Destroys everything, so singletons compare equal to null again; time, the random
        /// generator and input start as at a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            unawoken.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sequence.Clear();
            OneShots.Clear();
            deferDepth = 0;
            Time.Reset();
            Random.Reset();
            Input.Reset();
            Application.Reset();
        }

        public static IEnumerable<GameObject> LiveGameObjects()
        {
            return objects.Where(go => !go.destroyed).ToArray();
        }

        internal static IEnumerable<T> ActiveComponents<T>()
        {
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed)
                        {
                            yield return t;
                        }
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Track(Component c)
        {
            sequence[c] = nextSequence++;
            unawoken.Add(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
        }

        internal static IDisposable DeferMessages()
        {
            deferDepth++;
            return new Deferral();
        }

        sealed class Deferral : IDisposable
        {
            public void Dispose()
            {
                if (--deferDepth == 0)
                {
                    List<Component> pending = unawoken.Where(c => c.go.activeInHierarchy).OrderBy(Order).ThenBy(c => sequence[c]).ToList();
                    foreach (Component c in pending)
                    {
                        if (!c.awoken && !c.destroyed && c.go.activeInHierarchy)
                        {
                            Wake(c);
                        }
                    }
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (deferDepth == 0 && c.go.activeInHierarchy)
            {
                Wake(c);
            }
        }

        static void Wake(Component c)
        {
            c.awoken = true;
            unawoken.Remove(c);
            Send(c, "Awake");
            if (!(c is Behaviour b) || b.enabled)
            {
                if (!c.destroyed && c.go.activeInHierarchy)
                {
                    Send(c, "OnEnable");
                }
            }
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now)
            {
                Walk(go, now);
            }
        }

        static void Walk(GameObject go, bool activate)
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed)
                {
                    continue;
                }
                if (!c.awoken)
                {
                    if (activate && deferDepth == 0)
                    {
                        Wake(c);
                    }
                    continue;
                }
                if (c is Behaviour b && b.enabled)
                {
                    Send(c, activate ? "OnEnable" : "OnDisable");
                }
                if (!activate && c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, activate);
            }
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Walk(go, false);
            }
            Release(go);
            go.transform.SetParentRaw(null);
        }

        static void Release(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                Release(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
                Forget(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            // Destroying a Transform removes its whole GameObject in this stub; Unity refuses with
            // an error and asks for the GameObject to be destroyed instead.
            if (c is Transform)
            {
                DestroyGameObject(c.go);
                return;
            }
            if (c.awoken && c is Behaviour b && b.enabled && c.go.activeInHierarchy)
            {
                Send(c, "OnDisable");
            }
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            Forget(c);
            c.go.components.Remove(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
                behaviours.Remove(m);
            }
            unawoken.Remove(c);
            sequence.Remove(c);
        }

        internal static void AddCoroutine(Coroutine c)
        {
            coroutines.Add(c);
        }

        static List<MonoBehaviour> Sorted()
        {
            // Behaviours of equal execution order run in creation order here; Unity leaves their
            // relative order unspecified, so game code should not depend on this tie-break.
            return behaviours.OrderBy(Order).ThenBy(b => sequence[b]).ToList();
        }

        static void Run(List<MonoBehaviour> snapshot, string message)
        {
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        static int Order(Component c)
        {
            Type t = c.GetType();
            if (!orders.TryGetValue(t, out int order))
            {
                DefaultExecutionOrder attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
                order = attr == null ? 0 : attr.order;
                orders[t] = order;
            }
            return order;
        }

        /// <summary>Calls the parameterless message method of that name, private ones too; an
        /// exception is logged and the loop goes on, as in Unity.</summary>
        internal static void Send(object target, string message)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                messages[type] = byName;
            }
            if (!byName.TryGetValue(message, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                byName[message] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, null);
                // A coroutine is started for any message method returning IEnumerator, Update and
                // LateUpdate included; Unity accepts this for Start but reports an error for
                // Update.
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static List<MethodInfo> initMethods;

        static List<MethodInfo> RuntimeInitializeMethods()
        {
            if (initMethods == null)
            {
                initMethods = new List<MethodInfo>();
                string stubs = typeof(Host).Assembly.GetName().Name;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                    {
                        continue;
                    }
                    foreach (Type t in a.GetTypes())
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            // The attribute's load type is not read: every marked method runs
                            // after the scene is built and woken, on each BuildScene call, whereas
                            // Unity runs methods marked BeforeSceneLoad before Awake.
                            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                            {
                                initMethods.Add(m);
                            }
                        }
                    }
                }
            }
            return initMethods;
        }
    }
}
