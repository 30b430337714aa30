// Stand-in for the Unity player loop: object registry, lifecycle messages by reflection, coroutines,
// Invoke timers, scene loads and Instantiate. PlayerHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static string SceneName = "";
        internal static string PendingScene;
        internal static bool Building;
        private static readonly List<MonoBehaviour> deferredScripts = new List<MonoBehaviour>();
        internal static int FrameCount;
        internal static float FrameTime;
        internal static float DeltaTime;

        private static readonly Stopwatch watch = Stopwatch.StartNew();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Seconds of real time since the player started.</summary>
        internal static float Clock => (float)watch.Elapsed.TotalSeconds;

        // ---- messages ----

        /// <summary>The most derived declaration of a message method, private or public, without parameters.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static void Send(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                var result = m.Invoke(mb, null);
                if (result is IEnumerator routine && mb.owner.activeInHierarchy)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.deferred || mb.owner == null || !mb.owner.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabled && !mb.enableCalled && mb.owner.activeInHierarchy)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        /// <summary>Awake/OnEnable of a new script: now, or after the scene builder returns while one runs.</summary>
        private static void Wake(MonoBehaviour mb)
        {
            if (Building)
            {
                mb.deferred = true;
                deferredScripts.Add(mb);
            }
            Activate(mb);
        }

        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Send(mb, "OnDisable");
            }
            if (stopCoroutines)
            {
                mb.StopAllCoroutines();
            }
        }

        /// <summary>Objects of the subtree in depth-first order; with activeOnly, inactive branches are left out.</summary>
        internal static List<GameObject> Subtree(GameObject root, bool activeOnly)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (activeOnly && !g.activeInHierarchy)
                {
                    return;
                }
                list.Add(g);
                foreach (var c in g.transform.children.ToArray())
                {
                    Walk(c.gameObject);
                }
            }
            Walk(root);
            return list;
        }

        /// <summary>After SetActive or SetParent: messages for every object whose activeInHierarchy changed.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool was)
        {
            if (go.activeInHierarchy == was)
            {
                return;
            }
            var scripts = Subtree(go, false).Where(g => g == go || g.activeSelf)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in scripts)
            {
                if (was)
                {
                    Deactivate(mb, true);
                }
                else
                {
                    Activate(mb);
                }
            }
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            // Only the first type named by each RequireComponent attribute is added in this stub,
            // unlike Unity, whose attribute can name up to three types and adds every one that is
            // missing.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(r.m_Type0) == null)
                {
                    AddComponent(go, r.m_Type0);
                }
            }
            if (type == typeof(RectTransform))
            {
                return go.transform as RectTransform ?? ToRectTransform(go);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            InitSerialized(c);
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Wake(mb);
            }
            return c;
        }

        private static RectTransform ToRectTransform(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { owner = go, localPosition = old.localPosition, localScale = old.localScale };
            rt.rotation = old.rotation;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null)
            {
                var siblings = old.parentValue.children;
                siblings[siblings.FindIndex(t => ReferenceEquals(t, old))] = rt;
            }
            foreach (var child in old.children)
            {
                child.parentValue = rt;
                rt.children.Add(child);
            }
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        /// <summary>The fields Unity would serialize: public or [SerializeField], not static, not [NonSerialized].</summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!serialized.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                serialized[type] = fields = list.ToArray();
            }
            return fields;
        }

        /// <summary>As Unity's serializer leaves them: strings empty, events, lists and arrays empty, serializable classes made.</summary>
        private static void InitSerialized(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        internal static IEnumerable<Component> Find(Type type, bool includeInactive)
        {
            return Objects.ToArray().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType);
        }

        // ---- destruction ----

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                go.activeSelfValue = false;
                HierarchyActiveChanged(go, true);
            }
            foreach (var g in Subtree(go, false))
            {
                foreach (var c in g.components.ToArray())
                {
                    DestroyComponent(c);
                }
                g.destroyed = true;
                Objects.RemoveAll(o => ReferenceEquals(o, g));
            }
            go.transform.parentValue?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb, true);
                Invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
            if (!(c is Transform))
            {
                c.owner.components.RemoveAll(x => ReferenceEquals(x, c));
            }
        }

        // ---- Instantiate ----

        /// <summary>Clones the hierarchy and its components' serialized fields; references into the hierarchy lead to the clones.</summary>
        internal static Dictionary<Object, Object> Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<MonoBehaviour>();
            GameObject Copy(GameObject src, Transform to)
            {
                var dst = new GameObject(src.name) { tag = src.tag };
                dst.activeSelfValue = src.activeSelfValue;
                map[src] = dst;
                if (src.transform is RectTransform)
                {
                    ToRectTransform(dst);
                }
                map[src.transform] = dst.transform;
                foreach (var c in src.components.Skip(1))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.owner = dst;
                    dst.components.Add(copy);
                    map[c] = copy;
                    if (copy is MonoBehaviour mb)
                    {
                        made.Add(mb);
                    }
                }
                // Only the parent link is copied here: child objects keep the new object's default
                // local position, rotation and scale, and the root gets the original's world
                // position and rotation only when no parent is given. Unity's Instantiate copies
                // the transform values of every object in the hierarchy.
                dst.transform.parentValue = to;
                to?.children.Add(dst.transform);
                foreach (var child in src.transform.children.ToArray())
                {
                    Copy(child.gameObject, dst.transform);
                }
                return dst;
            }
            var root = Copy(original, parent);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from)
                {
                    foreach (var f in SerializedFields(from.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
                    }
                }
            }
            if (parent == null)
            {
                root.transform.position = original.transform.position;
                root.transform.rotation = original.transform.rotation;
            }
            foreach (var mb in made)
            {
                Wake(mb);
            }
            return map;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Events.UnityEventBase e:
                    return e.Copy();
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return array;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l)
                    {
                        list.Add(CopyValue(item, map));
                    }
                    return list;
                default:
                    return value;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.endOfFrame = false;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                co.readyFrame = FrameCount + 1;
                co.resumeAt = 0;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        // The wait is measured on the real-time Stopwatch clock in this stub,
                        // unlike Unity, where WaitForSeconds follows scaled game time and so
                        // stretches or stops with Time.timeScale.
                        co.resumeAt = Clock + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.endOfFrame = true;
                        return;
                    case Coroutine other:
                        co.waitFor = () => other.done;
                        return;
                    case AsyncOperation op:
                        co.waitFor = op.Poll;
                        return;
                    default:
                        return;
                }
            }
            Finish(co);
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            Coroutines.Remove(co);
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.owner != null && mb.owner.activeInHierarchy;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.done || !Coroutines.Contains(co))
                {
                    continue;
                }
                if (!Alive(co.owner))
                {
                    Coroutines.Remove(co);
                    continue;
                }
                bool ready = endOfFrame ? co.endOfFrame
                    : !co.endOfFrame && FrameCount >= co.readyFrame && Clock >= co.resumeAt && (co.waitFor == null || co.waitFor());
                if (ready)
                {
                    Step(co);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (var i in Invokes.ToArray())
            {
                if (!Invokes.Contains(i) || Clock < i.due)
                {
                    continue;
                }
                if (i.rate > 0)
                {
                    // Invoke and InvokeRepeating timers also run on real time in this stub, unlike
                    // Unity, where they follow scaled game time.
                    i.due = Clock + i.rate;
                }
                else
                {
                    Invokes.Remove(i);
                }
                Send(i.owner, i.method);
            }
        }

        // ---- frame and scenes ----

        internal static void Frame()
        {
            FrameCount++;
            float now = Clock;
            DeltaTime = FrameCount == 1 ? 0.02f : now - FrameTime;
            FrameTime = now;
            Input.BeginFrame();
            MouseMessages();
            var scripts = Objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var mb in scripts)
            {
                if (!mb.started && mb.enableCalled && Alive(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            // A script enabled during this loop gets its first Update in the next frame.
            foreach (var mb in scripts.Where(mb => mb.started && mb.enableCalled).ToArray())
            {
                if (mb.enableCalled && Alive(mb))
                {
                    Send(mb, "Update");
                }
            }
            // Only Start and Update are sent in this stub's frame; Unity also sends FixedUpdate
            // and LateUpdate, which scripts here never receive.
            ResumeCoroutines(false);
            RunInvokes();
            ResumeCoroutines(true);
            if (PendingScene != null)
            {
                var name = PendingScene;
                PendingScene = null;
                LoadScene(name);
            }
            Input.EndFrame();
        }

        private static GameObject mouseOverLast;

        /// <summary>OnMouseOver/OnMouseDown/OnMouseExit for the object the host says is under the pointer.</summary>
        private static void MouseMessages()
        {
            var over = PlayerHost.MouseOver;
            // Only OnMouseExit, OnMouseDown and OnMouseOver are sent in this stub; Unity also
            // sends OnMouseEnter, OnMouseUp, OnMouseUpAsButton and OnMouseDrag.
            if (mouseOverLast != null && mouseOverLast != over)
            {
                SendToObject(mouseOverLast, "OnMouseExit");
            }
            mouseOverLast = over;
            if (over != null && over.activeInHierarchy)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    SendToObject(over, "OnMouseDown");
                }
                SendToObject(over, "OnMouseOver");
            }
        }

        private static void SendToObject(GameObject go, string message)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.enableCalled)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void LoadScene(string name)
        {
            foreach (var go in Objects.ToArray())
            {
                if (go.transform.parent == null && !go.keptOnLoad)
                {
                    DestroyObject(go);
                }
            }
            SceneName = name;
            PlayerHost.Write("scene", name);
            if (Builders.TryGetValue(name, out var build))
            {
                Building = true;
                try
                {
                    build();
                }
                finally
                {
                    Building = false;
                    var made = deferredScripts.ToList();
                    deferredScripts.Clear();
                    made.ForEach(m => m.deferred = false);
                    made.ForEach(Activate);
                }
            }
        }

        internal static void Reset()
        {
            foreach (var go in Objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyObject(go);
                }
            }
            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            deferredScripts.Clear();
            PendingScene = null;
            SceneName = "";
            mouseOverLast = null;
        }
    }
}
