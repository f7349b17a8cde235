// Stand-in for the Unity engine: objects, components, the frame loop, time, input, scenes, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;
        internal bool kept;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : ownName; }
            set { if (this is Component c) c.gameObject.name = value; else ownName = value; }
        }

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object o) { if (Alive(o)) Engine.doomed.Add(o); }
        public static void DontDestroyOnLoad(Object o) { (o is Component c ? c.gameObject : (GameObject)o).kept = true; }
        public static T[] FindObjectsOfType<T>() where T : Component => Engine.Active<T>().ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
        /// defined is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) Attach((Component)Activator.CreateInstance(t));
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            Engine.all.Add(c);
            return c;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T GetComponentInChildren<T>()
        {
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (var child in transform.children.Where(ch => ch.gameObject.activeSelf))
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var b in GetComponents<MonoBehaviour>())
            {
                var m = Engine.Method(b.GetType(), method);
                if (m == null || m.GetParameters().Length > 1) continue;
                found = true;
                m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }

        /// <summary>
        /// Only whole names are matched here, unlike Unity, which also accepts a slash-separated
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        internal bool awoken, started;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so toggling it calls neither OnEnable nor OnDisable, as
        /// Unity's property does.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal int wakeFrame;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Method(GetType(), method).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Resume(co);
            return co;
        }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1); }
        public void InvokeRepeating(string method, float time, float rate)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = method, time = Time.time + time, rate = rate });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(c => c.owner == this); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(c => c.owner == this && c.method == method); }
    }

    public class Transform : Component
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        /// <summary>
        /// World position and rotation are kept, but localScale is left as it is, so the world
        /// scale changes with the new parent; Unity also adjusts the scale when it keeps the world
        /// pose.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            position = pos; rotation = rot;
        }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
        public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
        public void LookAt(Vector3 target, Vector3 up) { rotation = Quaternion.LookRotation(target - position, up); }
    }

    public static class Time
    {
        public static float deltaTime, time, fixedTime, timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        public static bool QuitRequested;
        internal static string pendingScene, activeScene = "";
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Pending
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time, rate;
        }

        internal static IEnumerable<T> Active<T>() where T : Component =>
            all.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var k = t; m == null && k != null; k = k.BaseType)
                    m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(t, name)] = m;
            }
            return m;
        }

        static void Call(Component c, string name)
        {
            try { Method(c.GetType(), name)?.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        static IEnumerable<MonoBehaviour> Running() =>
            Active<MonoBehaviour>().Where(b => b.started && b.enabled);

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            if (pendingScene != null) LoadNow();
            var fresh = Active<Component>().Where(c => !c.awoken).ToList();
            // Awake runs here at the start of the next Step, not when the component is created as
            // in Unity. There is no OnEnable or LateUpdate, and each frame advances time by
            // timeScale/60 rather than by real time.
            foreach (var c in fresh) { c.awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
            foreach (var b in Active<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }

            Time.time += Time.timeScale / 60f;
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var b in Running()) if (b.enabled) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = Time.timeScale / 60f;
            foreach (var b in Running()) if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");

            foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
            {
                if (!call.owner || !invokes.Contains(call)) continue;
                if (call.rate < 0) invokes.Remove(call); else call.time += call.rate;
                Call(call.owner, call.method);
            }
            foreach (var co in coroutines.Where(c => c.wakeFrame < Time.frameCount && c.wakeTime <= Time.time).ToList())
                if (coroutines.Contains(co)) Resume(co);

            GUI.labels.Clear();
            foreach (var b in Running()) if (b.enabled) Call(b, "OnGUI");

            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            Input.EndFrame();
        }

        internal static void Resume(Coroutine co)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            co.wakeFrame = Time.frameCount;
            // Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
            // Coroutine included, resumes it next frame, whereas Unity waits for a nested
            // coroutine to finish.
            co.wakeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                foreach (var c in g.components.ToList()) Kill(c);
                g.destroyed = true;
                objects.Remove(g);
                return;
            }
            var comp = (Component)o;
            if (comp is MonoBehaviour && comp.awoken) Call(comp, "OnDestroy");
            comp.destroyed = true;
            all.Remove(comp);
            invokes.RemoveAll(c => c.owner == comp);
            coroutines.RemoveAll(c => c.owner == comp);
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
            activeScene = Scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            Console.WriteLine("scene loaded: " + activeScene);
            Scenes[name]();
        }

        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            pendingScene = null;
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            Input.Clear();
            Time.timeScale = 1;
            Time.time = Time.fixedTime = 0;
            QuitRequested = false;
        }
    }

    public enum KeyCode { Alpha0, Alpha1, Alpha2, R, U }

    public static class Input
    {
        static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>(), pressed = new HashSet<string>();
        public static string[] joysticks = new string[0];

        public static void Hold(string name, float value = 1) { if (!held.ContainsKey(name)) down.Add(name); held[name] = value; }
        public static void Release(string name) { held.Remove(name); }
        public static void Press(string name) { down.Add(name); pressed.Add(name); }
        internal static void EndFrame() { down.Clear(); pressed.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); joysticks = new string[0]; }

        /// <summary>
        /// Values come back exactly as held, without the smoothing Unity applies to GetAxis.
        /// </summary>
        public static float GetAxis(string name) => held.TryGetValue(name, out var v) ? v : pressed.Contains(name) ? 1 : 0;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => GetAxis(name) != 0;
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static string[] GetJoystickNames() => joysticks;
    }

    public static class Application
    {
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string FilePath { get => path; set { path = value; values = null; } }
        /// <summary>
        /// Ints are kept in a text file of key=value lines at FilePath, not in the platform store
        /// Unity uses, and there are no float or string prefs.
        /// </summary>
        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    /// <summary>
    /// Empty here; Unity's Random has Range, value and other members.
    /// </summary>
    public static class Random { }

    /// <summary>
    /// These attributes are ignored here; Unity's RequireComponent adds the named components when
    /// the class is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string name)
        {
            // An unknown scene throws here, while Unity logs an error instead.
            if (!Engine.Scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
            Engine.pendingScene = name;
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string name, IDictionary<string, object> data)
        {
            Console.WriteLine("analytics: " + name + " " + string.Join(" ", data.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
