// Stand-in for the Unity engine, not the engine itself: the objects, messages, frames, coroutines,
// mouse and triggers that run the scripts in src/, plus the Engine class the start and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // false when null or destroyed, as the engine's own objects convert
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        // copies the original's object: each component anew with its serialized fields, arrays not shared
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // Unity clones the object with all its children and points references inside that
            // hierarchy at the copies. This stub copies only the object's own components: fields
            // keep pointing at the original objects, and arrays are cloned one level deep.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.parent = parent;
            Object result = copy;
            foreach (Component c in source.components)
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            object value = f.GetValue(c);
                            f.SetValue(n, value is Array a ? a.Clone() : value);
                        }
                    }
                }
                copy.components.Add(n);
                if (ReferenceEquals(c, original))
                {
                    result = n;
                }
            }
            Engine.Wake();
            return (T)result;
        }

        public static void Destroy(Object o)
        {
            // Only a GameObject works here; a component fails the cast. The object also leaves the
            // scene at once with no OnDestroy. Unity accepts a component and removes just that
            // one, and it destroys at the end of the frame.
            GameObject g = (GameObject)o;
            g.destroyed = true;
            Engine.scene.Remove(g);
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // positions are world positions: parent only passes on activeness
    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class GameObject : Object
    {
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && Engine.scene.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake();
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        // runs the body to its first yield
        public void StartCoroutine(IEnumerator body)
        {
            Routine r = new Routine { body = body };
            routines.Add(r);
            r.Step();
        }

        public void StopAllCoroutines()
        {
            routines.ForEach(r => r.done = true);
            routines.Clear();
        }
    }

    class Routine
    {
        public IEnumerator body;
        public double wake;
        public bool done;

        public void Step()
        {
            try
            {
                if (!done && !body.MoveNext())
                {
                    done = true;
                }
            }
            catch (Exception e)
            {
                done = true;
                Console.Error.WriteLine(e);
            }
            WaitForSeconds w = body.Current as WaitForSeconds;
            // Here every yield other than WaitForSeconds, including WaitForEndOfFrame, resumes one
            // step later. Unity resumes WaitForEndOfFrame at the end of the same frame.
            wake = Engine.time + (w != null ? w.seconds : Time.deltaTime);
        }
    }

    // the host's side: the scene, one fixed-step frame a call, the mouse, keys and the serializer
    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        public static double time;
        public static bool quit;
        public static bool mouseHeld;
        public static KeyCode? key;
        static int frames;
        static bool wasHeld;
        static GameObject target;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Reset()
        {
            scene.Clear();
            touching.Clear();
            time = frames = 0;
            quit = mouseHeld = wasHeld = false;
            key = null;
            Random.generator = new System.Random(1);
        }

        // keeps an object out of the scene, to be copied by Instantiate
        public static GameObject Prefab(GameObject g)
        {
            scene.Remove(g);
            return g;
        }

        // sets a serialized field, private ones too, as the editor's scene does
        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
        }

        public static List<T> Live<T>()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        // Awake for newly active behaviours; inactive ones lose their coroutines
        internal static void Wake()
        {
            foreach (MonoBehaviour b in scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.gameObject.activeInHierarchy)
                {
                    b.StopAllCoroutines();
                }
                else if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        public static void Frame()
        {
            Wake();
            List<MonoBehaviour> live = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (mouseHeld && !wasHeld)
            {
                target = Hit();
                Send(target, "OnMouseDown");
            }
            else if (wasHeld)
            {
                Send(target, mouseHeld ? "OnMouseDrag" : "OnMouseUp");
            }
            wasHeld = mouseHeld;
            live.ForEach(b => Call(b, "Update"));
            foreach (MonoBehaviour b in live)
            {
                foreach (Routine r in b.routines.ToList().Where(r => r.wake <= time + 1e-6))
                {
                    r.Step();
                }
                b.routines.RemoveAll(r => r.done);
            }
            Touch();
            key = null;
            time = ++frames * (double)Time.deltaTime;
        }

        // the nearest (lowest z) collider under the pointer
        static GameObject Hit()
        {
            Vector2 p = Object.FindObjectOfType<Camera>().ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Live<Collider2D>().Where(c => Vector2.Distance(c.transform.position, p) <= c.radius).OrderBy(c => c.transform.position.z).FirstOrDefault();
            return hit?.gameObject;
        }

        // circles that stop overlapping get OnTriggerExit2D, then those that start get OnTriggerEnter2D
        static void Touch()
        {
            // Any two overlapping live circles count here. Unity sends trigger messages only when
            // one collider is a trigger and a Rigidbody2D takes part.
            List<Collider2D> all = Live<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all)
            {
                foreach (Collider2D b in all)
                {
                    if (a != b && Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            List<(Collider2D, Collider2D)> left = touching.Except(now).ToList();
            List<(Collider2D, Collider2D)> met = now.Except(touching).ToList();
            touching = now;
            left.ForEach(p => Send(p.Item1.gameObject, "OnTriggerExit2D", p.Item2));
            met.ForEach(p => Send(p.Item1.gameObject, "OnTriggerEnter2D", p.Item2));
        }

        static void Send(GameObject g, string message, params object[] args)
        {
            if (g && g.activeInHierarchy)
            {
                g.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, args));
            }
        }

        // a message by name to a private method; its exception is logged, as the engine does
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // There is no enabled flag here, so every behaviour on an active object gets Start and
            // Update. Unity skips disabled behaviours for those.
            if (b && b.gameObject.activeInHierarchy && m != null && m.GetParameters().Length == args.Length)
            {
                try
                {
                    m.Invoke(b, args);
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(e.InnerException);
                }
            }
        }
    }
}
