// A plain stand-in for the Unity engine: objects, components, messages and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Host.objects.Concat<Object>(Host.objects.SelectMany(g => g.components)).Where(type.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Host.added.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.invokes.Add(new Host.Invoke { target = this, method = methodName, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        public void StartCoroutine(string methodName) => Host.Resume((IEnumerator)Host.Send(this, methodName));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    /// <summary>What the engine does between the scripts: a frame at a time, in the engine's order.</summary>
    public static class Host
    {
        internal class Invoke { public MonoBehaviour target; public string method; public double due; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> added = new List<Component>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<(IEnumerator routine, double due)> routines = new List<(IEnumerator, double)>();
        internal static double time, levelStart;
        static double fixedTime;
        public const float frame = 0.02f;
        public static bool quit;

        /// <summary>A new run: no objects, time 0 at scale 1, nothing held.</summary>
        public static void Reset()
        {
            Clear();
            time = levelStart = fixedTime = 0;
            Time.timeScale = 1;
            quit = false;
            Input.Set();
        }

        static void Clear()
        {
            objects.Clear(); added.Clear(); invokes.Clear(); routines.Clear();
            Physics.contacts.Clear();
        }

        public static void Frame()
        {
            if (SceneManager.loading != null)
            {
                Clear();
                levelStart = time;
                SceneManager.active = SceneManager.loading.Value;
                SceneManager.loading = null;
                SceneManager.active.build();
            }
            Input.NextFrame();
            var fresh = added.ToArray();
            added.Clear();
            foreach (var c in fresh) Send(c, "Awake");
            // In this stub, Start goes to every new component, disabled ones too; Unity calls
            // Start only once a behaviour is enabled.
            foreach (var c in fresh) Send(c, "Start");

            double step = frame * Time.timeScale;
            time += step;
            for (fixedTime += step; fixedTime >= frame - 1e-9; fixedTime -= frame)
            {
                Time.deltaTime = frame;
                SendAll("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = (float)step;
            SendAll("Update");
            foreach (var i in invokes.ToArray())
                if (i.due <= time && invokes.Contains(i))
                {
                    i.due += i.rate;
                    Send(i.target, i.method);
                }
            foreach (var r in routines.ToArray())
                if (r.due <= time)
                {
                    routines.Remove(r);
                    Resume(r.routine);
                }
            SendAll("LateUpdate");
        }

        internal static void Resume(IEnumerator routine)
        {
            try
            {
                if (routine != null && routine.MoveNext())
                    routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
            catch (Exception e) { Debug.Log(e); }
        }

        /// <summary>
        /// In this stub, these messages reach disabled behaviours too; Unity sends Update,
        /// FixedUpdate and LateUpdate only to enabled ones.
        /// </summary>
        static void SendAll(string message)
        {
            foreach (var g in objects.ToArray())
                foreach (var c in g.components.ToArray()) Send(c, message);
        }

        /// <summary>Calls a script's message by name, private or public; an exception goes to the log.</summary>
        internal static object Send(Component c, string message, params object[] args)
        {
            var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { return m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return null;
        }
    }
}
