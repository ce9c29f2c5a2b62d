// Stand-in for the Unity engine (namespace UnityEngine, with AndroidJavaClass/AndroidJavaObject), kept plain:
// it renders nothing, simulates no physics and plays no sound. This file holds the object model (Object,
// GameObject, Component, Transform, MonoBehaviour), the messages and coroutines, and Engine, the player's
// side that the host and the tests drive. UnityEngine.Math.cs holds the value types, UnityEngine.Parts.cs
// the other engine classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // Unity's rule of which fields a clone gets uses the serialization flags

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.objName : objName; }
            set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        internal Object CloneShallow()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++lastId;
            o.objName = objName + "(Clone)";
            return o;
        }

        static bool Dead(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        // As in Unity: a destroyed object equals null, while (object)x == null stays false.
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return Dead(b);
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public override bool Equals(object o)
        {
            Object other = o as Object;
            if (o != null && (object)other == null) return false;
            return this == other;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!Dead(obj)) Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).go;
            if ((object)go != null) go.tr.Root.go.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly Transform tr;
        internal bool selfActive = true;
        internal bool isAsset;      // out of the scene: a prefab or a loaded asset (only a root's flag counts)
        internal bool keepOnLoad;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            objName = name;
            isAsset = asset;
            tr = new Transform();
            Attach(tr);
            if (!asset) Engine.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            Engine.all.Add(c);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any integer is stored as the layer here, whereas Unity logs an error and rejects a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag has not been
        /// defined in its tag manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        public bool activeSelf { get { return selfActive; } }
        internal bool activeInHierarchy { get { return selfActive && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
        internal bool InScene { get { return !tr.Root.go.isAsset; } }
        // Live objects get messages.
        internal bool Live { get { return !destroyed && activeInHierarchy && InScene; } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = Live;
            selfActive = value;
            if (Live != was) Engine.ActivityChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && Live && Engine.suspended == 0) Engine.Activate(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // These search this object and its children depth first, skipping inactive objects unless asked.
        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, true, false);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, false, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool first, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in comps)
            {
                if (!(c is T)) continue;
                found.Add((T)(object)c);
                if (first) return;
            }
            foreach (Transform child in tr.children)
            {
                child.go.Collect(found, first, includeInactive);
                if (first && found.Count > 0) return;
            }
        }

        // An active object in the scene with that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots)
            {
                GameObject hit = root.FindIn(name);
                if ((object)hit != null) return hit;
            }
            return null;
        }

        GameObject FindIn(string name)
        {
            if (!selfActive || destroyed) return null;
            // Only the object's own name is compared, so a name holding a slash matches nothing
            // here, whereas Unity's Find reads slashes as a path down the hierarchy.
            if (objName == name) return this;
            foreach (Transform child in tr.children)
            {
                GameObject hit = child.go.FindIn(name);
                if ((object)hit != null) return hit;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true);
        }

        void Send(string methodName, object value, bool hasArg)
        {
            bool received = false;
            if (Live)
            {
                foreach (Component c in comps.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && Engine.Call(mb, methodName, value, hasArg ? 1 : 0)) received = true;
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
        public Collider collider { get { return go.GetComponent<Collider>(); } }
        public Light light { get { return go.GetComponent<Light>(); } }
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || (object)go == null || !go.Live || Engine.suspended > 0) return;
                if (value) Engine.Activate(mb);
                else Engine.Deactivate(mb, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;    // live: OnEnable called and no OnDisable since
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal object waitFor;
        internal int frame;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;

        internal Transform Root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null) t = t.parentT;
                return t;
            }
        }

        internal Vector3 lossyScale { get { return parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }

        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }

        public Vector3 position
        {
            get { return parentT == null ? lpos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, lpos); }
            set { lpos = parentT == null ? value : Vector3.Unscale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? lrot : parentT.rotation * lrot; }
            set { lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
            set { rotation = Quaternion.LookRotation(value); }
        }

        // Keeps the world position, rotation and scale, as Unity does.
        public Transform parent
        {
            get { return parentT; }
            set { Engine.SetParent(this, value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new IndexOutOfRangeException("Transform child out of bounds");
            return children[index];
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            lrot = lrot * Quaternion.AngleAxis(angle, axis);
        }
    }

    // The player's side: the host program and the tests run frames, register scenes and prefabs, press keys.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();   // every component, in the order added
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Tuple<AsyncOperation, string, int>> loads = new List<Tuple<AsyncOperation, string, int>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspended;     // while a scene is being built its objects get no messages yet
        internal static int frameCount;
        static bool quitSent;

        public static List<GameObject> Roots { get { return new List<GameObject>(roots); } }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // The prefab leaves the scene and becomes an asset: no messages, not found by Find, active for its clones.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefab.tr.parentT != null) prefab.tr.parentT.children.Remove(prefab.tr);
            prefab.tr.parentT = null;
            roots.Remove(prefab);
            prefab.isAsset = true;
            prefab.selfActive = true;
            assets[path] = prefab;
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Input.up = Input.down;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            Time.Advance();
            all.RemoveAll(c => c.destroyed);
            Component[] snapshot = all.ToArray();
            foreach (Component c in snapshot)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (Component c in snapshot)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.started && Runs(mb)) Call(mb, "Update");
            }
            foreach (Component c in snapshot)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                // FixedUpdate runs exactly once a frame here, after Update, whereas Unity runs it
                // before Update, zero or more times a frame on its fixed timestep.
                if (mb != null && mb.started && Runs(mb)) Call(mb, "FixedUpdate");
            }
            foreach (Component c in snapshot)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.routines.Count > 0 && !mb.destroyed && mb.go.Live) StepCoroutines(mb);
            }
            foreach (Component c in snapshot)
            {
                NavMeshAgent agent = c as NavMeshAgent;
                if (agent != null && !agent.destroyed && agent.isEnabled && agent.go.Live) agent.Step();
            }
            foreach (Tuple<AsyncOperation, string, int> load in loads.ToArray())
            {
                if (load.Item3 >= frameCount) continue;
                loads.Remove(load);
                LoadLevel(load.Item2, false);
                load.Item1.isDone = true;
            }
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            if (Application.isQuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (Component c in all.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.go.Live) Call(mb, "OnApplicationQuit");
                }
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.isEnabled && mb.awoken && mb.go.Live;
        }

        // ---- messages ----

        // Calls the method by name (private ones too, the most derived first) if the script has one
        // taking no parameter or, when an argument is given (maxParams 1), one; an exception is logged,
        // as Unity does.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, int maxParams = 0)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, maxParams);
            if (m == null) return false;
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
            }
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            (Type, string, int) key = (type, name, maxParams);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > maxParams) continue;
                    if (found == null || n == maxParams) found = m;
                }
            }
            methods[key] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            List<string> lines = new List<string>(e.ToString().Split('\n'));
            lines.RemoveAll(l => l.Contains(" System.Reflection.") || l.Contains(" System.RuntimeMethodHandle."));
            Debug.LogError(string.Join("\n", lines.GetRange(0, Math.Min(lines.Count, 5))).TrimEnd());
        }

        // Awake the first time, then OnEnable if the script is enabled.
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.isEnabled && !mb.live && !mb.destroyed && mb.go.Live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        // Coroutines stop when the object is deactivated or destroyed, not when the script is disabled.
        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) mb.routines.Clear();
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }

        // The object became live (now) or stopped being live, with its active children.
        internal static void ActivityChanged(GameObject go, bool now)
        {
            if (suspended > 0) return;
            foreach (Component c in go.comps.ToArray())
            {
                if (now && !go.Live) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (now) Activate(mb);
                else Deactivate(mb, true);
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                if (child.go.selfActive) ActivityChanged(child.go, now);
            }
        }

        internal static void SetParent(Transform t, Transform p)
        {
            if (ReferenceEquals(t.parentT, p)) return;
            for (Transform up = p; up != null; up = up.parentT)
            {
                if (ReferenceEquals(up, t))
                {
                    Debug.LogError("Can't make " + t.name + " a child of itself or of its own child " + p.name);
                    return;
                }
            }
            GameObject go = t.go;
            bool wasLive = go.Live;
            bool asset = !go.InScene;
            Vector3 pos = t.position;
            Quaternion rot = t.rotation;
            Vector3 scale = t.lossyScale;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else roots.Remove(go);
            t.parentT = p;
            if (p != null)
            {
                p.children.Add(t);
                go.isAsset = false;
            }
            else
            {
                go.isAsset = asset;
                if (!asset) roots.Add(go);
            }
            t.position = pos;
            t.rotation = rot;
            t.lscale = p == null ? scale : Vector3.Unscale(scale, p.lossyScale);
            if (go.Live != wasLive) ActivityChanged(go, !wasLive);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { routine = routine, frame = frameCount };
            mb.routines.Add(co);
            Step(mb, co);
            return co;
        }

        static void Step(MonoBehaviour mb, Coroutine co)
        {
            try
            {
                if (co.routine.MoveNext())
                {
                    co.waitFor = co.routine.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            mb.routines.Remove(co);
        }

        // One step a frame; a yielded AsyncOperation holds the coroutine until it is done.
        static void StepCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.routines.ToArray())
            {
                if (co.frame >= frameCount || !mb.routines.Contains(co) || !mb.go.Live) continue;
                AsyncOperation op = co.waitFor as AsyncOperation;
                // Only an AsyncOperation holds a coroutine back; any other yielded value resumes
                // it on the next frame, whereas Unity waits out a WaitForSeconds for its full time
                // and a yielded Coroutine until that routine ends.
                if (op != null && !op.isDone) continue;
                co.frame = frameCount;
                Step(mb, co);
            }
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component) src = ((Component)original).go;
            if ((object)src == null) return original.CloneShallow();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            root.objName = src.objName + "(Clone)";
            root.tr.lpos = position ?? src.tr.position;
            root.tr.lrot = position.HasValue ? rotation : src.tr.rotation;
            if (!src.InScene) root.selfActive = true;
            root.isAsset = false;
            roots.Add(root);
            if (root.Live) ActivityChanged(root, true);
            return original is Component ? map[original] : root;
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(s.objName, true);
            c.layer = s.layer;
            c.tag = s.tag;
            c.selfActive = s.selfActive;
            c.tr.lpos = s.tr.lpos;
            c.tr.lrot = s.tr.lrot;
            c.tr.lscale = s.tr.lscale;
            map[s] = c;
            map[s.tr] = c.tr;
            foreach (Component sc in s.comps)
            {
                if (sc is Transform || sc.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.Attach(cc);
                map[sc] = cc;
            }
            foreach (Transform st in s.tr.children)
            {
                if (st.go.destroyed) continue;
                GameObject child = CloneTree(st.go, map);
                child.isAsset = false;
                child.tr.parentT = c.tr;
                c.tr.children.Add(child.tr);
            }
            return c;
        }

        // Copies what Unity would: the engine's own component state, and the scripts' public fields of
        // serializable kinds (lists and arrays copied); references into the original point into the clone.
        static void CopyFields(Object s, Object d, Dictionary<Object, Object> map)
        {
            for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (t.Assembly != typeof(Object).Assembly && !(f.IsPublic && Serializable(f.FieldType))) continue;
                    f.SetValue(d, Remap(f.GetValue(s), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                || ((t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !t.FullName.StartsWith("System."));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object m;
            if ((object)o != null) return map.TryGetValue(o, out m) ? m : v;
            Array a = v as Array;
            if (a != null && a.Rank == 1)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in (IList)v) list.Add(Remap(item, map));
                return list;
            }
            return v;
        }

        // ---- destroying ----

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            GameObject go = o as GameObject;
            if ((object)go != null)
            {
                if (go.Live) ActivityChanged(go, false);
                CallOnDestroy(go);
                if (go.destroyed) return;
                if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
                else roots.Remove(go);
                MarkDestroyed(go);
                return;
            }
            Component c = o as Component;
            // Destroying a Transform is silently ignored here, whereas Unity logs an error that a
            // Transform can't be destroyed.
            if (c is Transform) return;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb, true);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go.comps.Remove(c);
            }
            o.destroyed = true;
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            }
            foreach (Transform child in go.tr.children.ToArray()) CallOnDestroy(child.go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.comps)
            {
                c.destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.routines.Clear();
                    mb.live = false;
                }
            }
            foreach (Transform child in go.tr.children) MarkDestroyed(child.go);
        }

        // ---- levels ----

        internal static void LoadLevel(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded: no scene is registered under that name");
                return;
            }
            if (!additive)
            {
                foreach (GameObject root in roots.ToArray())
                {
                    if (!root.keepOnLoad) DestroyNow(root);
                }
            }
            // As when Unity loads a scene: Awake and OnEnable once all its objects are there.
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
            if (suspended > 0) return;
            foreach (GameObject root in roots.ToArray())
            {
                if (root.Live) ActivityChanged(root, true);
            }
        }

        // Done at the end of the next frame: the old scene goes (but what is kept on load), the new one is built.
        internal static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (!scenes.ContainsKey(name))
            {
                LoadLevel(name, true);
                op.isDone = true;
                return op;
            }
            loads.Add(Tuple.Create(op, name, frameCount));
            return op;
        }
    }
}
