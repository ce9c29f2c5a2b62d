// Stand-in for the Unity engine: time, random, input, logging, application and levels, player
// prefs, resources, and the plain components (camera, renderer, audio, animation, colliders, rigid body,
// character controller, navigation), plus AndroidJavaClass/AndroidJavaObject. Nothing is rendered, no
// physics is simulated (the only ground is the plane y = 0), no sound is played, and every Java call does
// nothing and answers defaults, so billing always answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // A fixed step of 1/30 s a frame, scaled by timeScale; no wall clock, so runs repeat.
    public static class Time
    {
        internal const float Step = 1f / 30f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; } = Step;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance()
        {
            deltaTime = Step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += Step;
        }
    }

    public static class Random
    {
        static int seedValue;
        static System.Random rng = new System.Random(0);

        public static int seed
        {
            get { return seedValue; }
            set { seedValue = value; rng = new System.Random(value); }
        }

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return min < max ? rng.Next(min, max) : min;
        }

        /// <summary>
        /// max is never returned here because NextDouble stays below 1, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304
    }

    // A key that the player's side pressed is down during the next frame and up during the one after.
    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        // The default axes: -1 or +1 while one of their keys is down.
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
            {
                // The value jumps straight to -1 or +1 here, while Unity's default axes ramp
                // toward it over a few frames; only GetAxisRaw is instant there.
                return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
            }
            if (axisName == "Vertical")
            {
                return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            }
            // An unknown axis name gives 0 here, while Unity throws an ArgumentException for an
            // axis that is not set up.
            return 0f;
        }

        static float Axis(KeyCode minus, KeyCode minusAlt, KeyCode plus, KeyCode plusAlt)
        {
            float value = 0f;
            if (down.Contains(minus) || down.Contains(minusAlt)) value -= 1f;
            if (down.Contains(plus) || down.Contains(plusAlt)) value += 1f;
            return value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 960 by 640 here, while Unity reports the real window or
        /// display size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        WindowsWebPlayer = 10,
        Android = 11,
        FlashPlayer = 15,
        WP8Player = 20
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        // A desktop platform, so the game takes its desktop branches.
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }

        // Stand-in only: set by Quit for the host to read.
        public static bool isQuitRequested { get; internal set; }

        public static void LoadLevelAdditive(string name)
        {
            Engine.LoadLevel(name, true);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.LoadLevelAsync(name);
        }

        public static void OpenURL(string url)
        {
            // Only logs the address here, while Unity opens it in the browser.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            isQuitRequested = true;
        }
    }

    // Values kept in a text file (one "i|s<TAB>key<TAB>value" line each, escaped), written on every Set.
    public static class PlayerPrefs
    {
        static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, object> values;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        public static int GetInt(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static string GetString(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : "";
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                sb.Append(kv.Value is int ? "i\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, sb.ToString());
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(filePath)) return;
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                int n;
                if (parts[0] == "i" && int.TryParse(parts[2], out n)) values[Unescape(parts[1])] = n;
                else if (parts[0] == "s") values[Unescape(parts[1])] = Unescape(parts[2]);
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    if (c == 't') c = '\t';
                    else if (c == 'n') c = '\n';
                    else if (c == 'r') c = '\r';
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        internal TextAsset(string name, string text)
        {
            objName = name;
            content = text;
        }

        public string text { get { return content; } }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // What the host registered for the path, else Resources/<path>.txt next to the build output as a
    // TextAsset, else a blank placeholder model (missing art: an object with a renderer). Assets stay out
    // of the scene.
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            if (Engine.assets.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar) + ".txt");
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (File.Exists(file))
            {
                asset = new TextAsset(name, File.ReadAllText(file));
            }
            else
            {
                // Unity's Resources.Load returns null for a path with no asset, so code that
                // checks for null never sees that case here.
                GameObject placeholder = new GameObject(name, true);
                placeholder.AddComponent<Renderer>();
                asset = placeholder;
            }
            Engine.assets[path] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name makes and caches a new shader here, while Unity's Shader.Find
            // returns null when no shader has that name.
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { objName = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material()
        {
            color = Color.white;
        }

        internal Material(Material source)
        {
            objName = source.objName + " (Instance)";
            color = source.color;
            shader = source.shader;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public Color color { get; set; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public bool HasProperty(string name)
        {
            // Unity answers from the properties the material's shader declares. Here only _Color,
            // _MainTex and names already given to SetFloat count, so a float property the shader
            // has but nobody has set yet reads as missing.
            return name == "_Color" || name == "_MainTex" || floats.ContainsKey(name);
        }
    }

    // As in Unity, material/materials give this renderer its own copies the first time they are asked for.
    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        [NonSerialized] bool instanced;

        public Material material
        {
            get { return materials.Length > 0 ? shared[0] : null; }
            set { materials = new Material[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m));
                }
                return shared;
            }
            set
            {
                instanced = true;
                shared = value ?? new Material[0];
            }
        }
    }

    public enum CameraClearFlags
    {
        SolidColor = 2,
        Depth = 3
    }

    // Maps the camera's view to the screen as an orthographic camera of size 1 would (plain, no projection).
    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public Rect pixelRect { get; set; } = new Rect(0f, 0f, Screen.width, Screen.height);
        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.all)
                {
                    Camera cam = c as Camera;
                    if (cam != null && !cam.destroyed && cam.isEnabled && cam.go.Live && cam.go.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect r = pixelRect;
            float unit = r.height / 2f;
            return new Vector3(r.x + r.width / 2f + local.x * unit, r.y + r.height / 2f + local.y * unit, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float unit = r.height / 2f;
            Vector3 local = new Vector3((position.x - r.x - r.width / 2f) / unit, (position.y - r.y - r.height / 2f) / unit, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float maxDistance { get; set; } = 500f;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    // Has no clips (there is no art), so it plays nothing and lists no states.
    public class Animation : Behaviour, IEnumerable
    {
        public bool Play()
        {
            return false;
        }

        public void Stop()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return new AnimationState[0].GetEnumerator();
        }
    }

    // Keeps its bool parameters and speed; plays nothing.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool applyRootMotion { get; set; } = true;
        public float speed { get; set; } = 1f;

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void ForceStateNormalizedTime(float normalizedTime)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Simulate(float t)
        {
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }

    public class ParticleEmitter : Component
    {
    }

    public struct Particle
    {
    }

    public enum ForceMode
    {
        Impulse = 1
    }

    // Plain values; AddForce changes the velocity at once, nothing moves the body.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / (mass > 0f ? mass : 1f);
        }

        public bool IsSleeping()
        {
            return velocity.magnitude < Physics.sleepVelocity && angularVelocity.magnitude < Physics.sleepAngularVelocity;
        }
    }

    // Bounds are placed at the object's position; nothing collides.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// Only position and lossy scale are used here, so rotation and BoxCollider.center do not
        /// move or resize the bounds as they do in Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(Size, Abs(transform.lossyScale))); } }

        internal virtual Vector3 Size { get { return Vector3.zero; } }

        static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }

        // The body on this object or the nearest one above it.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody body = t.go.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 Size { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector3 Size { get { return Vector3.one * (radius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Vector3 Size { get { return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); } }
    }

    public enum CollisionFlags
    {
        None = 0
    }

    // Moves the transform by the motion; nothing is in the way.
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;

        internal override Vector3 Size { get { return new Vector3(1f, Math.Max(height, 1f), 1f); } }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }

        // Speed in units a second, on the ground plane; with no physics the character stays grounded.
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return true;
        }
    }

    // What OnCollisionEnter/OnControllerColliderHit get; nothing collides here, so none is made.
    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public ContactPoint[] contacts { get; private set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; private set; }
        public Collider otherCollider { get; private set; }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; private set; }
    }

    // The only thing a ray can hit is the flat ground at y = 0 (standing in for the level's terrain).
    public static class Physics
    {
        public static float sleepVelocity { get; set; } = 0.15f;
        public static float sleepAngularVelocity { get; set; } = 0.14f;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        /// <summary>
        /// layerMask is ignored here, while Unity skips colliders on layers outside the mask. For
        /// example, with origin (0, 10, 0) and direction straight down, t is 10, so any distance
        /// below 10 gives no hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction.Normalize();
            if (Math.Abs(direction.y) < 1e-6f) return false;
            float t = -origin.y / direction.y;
            if (t < 0f || t > distance) return false;
            hitInfo.point = origin + direction * t;
            return true;
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete
    }

    public class NavMeshPath
    {
        // The ground is open everywhere: every path is whole.
        public NavMeshPathStatus status { get { return NavMeshPathStatus.PathComplete; } }
    }

    public static class NavMesh
    {
        // The ground is open everywhere: every path exists.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            return true;
        }
    }

    // Each frame walks straight toward its destination at speed, facing the way it goes, until within
    // stoppingDistance or until Stop(); setting a destination sets it walking again.
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool walking;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }

        public Vector3 destination
        {
            get { return target; }
            set { target = value; walking = true; }
        }

        public void Move(Vector3 offset)
        {
            // The offset is applied as given here, while Unity's agent keeps such a move on the
            // navigation mesh.
            transform.position += offset;
        }

        public void Stop()
        {
            walking = false;
        }

        internal void Step()
        {
            if (!walking) return;
            Vector3 pos = transform.position;
            Vector3 way = target - pos;
            float dist = way.magnitude;
            if (dist <= stoppingDistance) return;
            Vector3 dir = way / dist;
            // Unity's agent also uses acceleration and angular speed and follows the mesh. Here it
            // moves straight at full speed from the first frame and turns at once, and the step is
            // capped so it stops exactly at stoppingDistance.
            transform.position = pos + dir * Math.Min(speed * Time.deltaTime, dist - stoppingDistance);
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    // Java is not there: every call does nothing and every value is the default.
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
