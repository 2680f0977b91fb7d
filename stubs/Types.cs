// Stand-in for the Unity engine's value types, components and services (namespaces UnityEngine and
// UnityEngine.UI) that the game's scripts call. Sound, URLs and art are plain placeholders that print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(sqrMagnitude); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            // Prints only x and y, unlike Unity's Vector3, which prints all three components.
            return string.Format("({0:0.00}, {1:0.00})", x, y);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

        public override string ToString()
        {
            return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }

        /// <summary>
        /// A critically damped spring toward target that reaches it in about smoothTime.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            float omega = 2 / smoothTime;
            float x = omega * deltaTime;
            float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
            float step = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * step) * decay;
            // Unity also stops the result at target when it would pass it and clamps smoothTime to
            // a small minimum; this stub does neither, so it can overshoot, and a smoothTime of 0
            // divides by zero.
            return current - change + (change + step) * decay;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, where Unity reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// The pointer; the start sets mouseHeld and mousePosition.
    /// </summary>
    public static class Input
    {
        public static bool mouseHeld;
        public static Vector3 mousePosition;

        /// <summary>
        /// The button argument is ignored, so every button reads as held; Unity checks the button
        /// given.
        /// </summary>
        public static bool GetMouseButton(int button) { return mouseHeld; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
    }

    /// <summary>
    /// Ints kept in the file "prefs" under Application.persistentDataPath, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "prefs"); }
        }

        static Dictionary<string, int> Load()
        {
            return !File.Exists(FilePath) ? new Dictionary<string, int>() : File.ReadAllLines(FilePath)
                .Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static bool HasKey(string key) { return Load().ContainsKey(key); }

        public static int GetInt(string key)
        {
            Load().TryGetValue(key, out int value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>
        /// Empty here because SetInt already rewrites the file; in Unity, Save is what writes the
        /// prefs to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "SnakeGame")).FullName;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            // Returns the first Camera of any tag; Unity's Camera.main needs an enabled camera
            // tagged MainCamera.
            get { return FindObjectsOfType<Camera>().FirstOrDefault(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return transform.position + new Vector3((position.x / Screen.width * 2 - 1) * halfWidth,
                (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            // Looks only on the collider's own object; Unity also finds a Rigidbody on a parent.
            get { return GetComponent<Rigidbody>(); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public Collision(Collider collider, Vector3 normal)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint { normal = normal } };
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = pixels.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).Select(f => (byte)(Mathf.Clamp01(f) * 255)).ToArray();
            var stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Alive for duration seconds of scaled time after it is enabled.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float startTime;

        void OnEnable() { startTime = Time.time; }

        public bool IsAlive() { return Time.time < startTime + duration; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
