// Stand-in for the Unity engine, not the engine itself: the plain types and components that the
// scripts in src/ call, with no rendering, physics bodies or animation.
using System;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        // never overshoots: within reach it returns the target itself
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            if (d <= maxDistanceDelta)
            {
                return target;
            }
            return new Vector2(current.x + (target.x - current.x) / d * maxDistanceDelta, current.y + (target.y - current.y) / d * maxDistanceDelta);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return Distance(a, b) < 1e-5f;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = new Vector3(target.x - current.x, target.y - current.y, target.z - current.z);
            float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (length <= maxDistanceDelta)
            {
                return target;
            }
            float s = maxDistanceDelta / length;
            return new Vector3(current.x + d.x * s, current.y + d.y * s, current.z + d.z * s);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return Vector2.Distance(a, b) < 1e-5f && Math.Abs(a.z - b.z) < 1e-5f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public struct Color
    {
        public static readonly Color white = new Color(1, 1, 1);
        public static readonly Color yellow = new Color(1, 0.92f, 0.016f);
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public override string ToString()
        {
            return "RGB(" + r + ", " + g + ", " + b + ")";
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        /// <summary>
        /// The seed is fixed, so every run draws the same numbers; Unity seeds its generator
        /// differently at each start.
        /// </summary>
        internal static System.Random generator = new System.Random(1);

        // max excluded
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed, so every frame counts as 0.02 s; in Unity, deltaTime is the real time
        /// since the last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape exists here, so the key command accepts no other name; Unity's KeyCode lists
        /// every key.
        /// </summary>
        Escape
    }

    // the host sets the pointer (screen pixels) and Engine.key
    public static class Input
    {
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.key == key;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    // orthographic: 600 x 1000 px show 6 x 10 units centred on the camera
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3(transform.position.x + (p.x - 300) / 100, transform.position.y + (p.y - 500) / 100, 0);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3((p.x - transform.position.x) * 100 + 300, (p.y - transform.position.y) * 100 + 500, p.z - transform.position.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // notes the state it was told to play
    public class Animator : Component
    {
        public string state;

        /// <summary>
        /// Layer and normalizedTime are ignored here, whereas Unity starts the state on that layer
        /// at that time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }
    }

    // a circle around the object's position
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Canvas : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;

        // the scene wires onClick to the scripts' handler
        public void Click()
        {
            if (interactable && gameObject.activeInHierarchy)
            {
                // With no handler set this throws, while a Unity button with no listeners does
                // nothing.
                onClick();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // SceneLoader names only this namespace
    public static class SceneManager
    {
    }
}
