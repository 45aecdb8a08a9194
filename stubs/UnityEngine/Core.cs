// Stand-in for the Unity engine (UnityEngine core): math types, assets, audio, physics 2D, input,
// time, logging, application, screen, random and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Value types, assets and static services for the game's scripts, with input, time, logging,
    /// quitting and scene loads all routed to Engine's fixed 0.02 s frame.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Compares exactly, while Unity's Vector2 equality also counts nearly equal vectors as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => (x, y).GetHashCode();
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator *(Color p, Color q) => new Color(p.r * q.r, p.g * q.g, p.b * q.b, p.a * q.a);
    }

    /// <summary>A blank placeholder picture with a name.</summary>
    public class Sprite : Object { }

    /// <summary>A blank placeholder sound with a name.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Out.WriteLine("[sfx] " + clip.name);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Sets the position at once, where Unity applies MovePosition in the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }

    /// <summary>A circle trigger of the given radius around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public enum KeyCode { E, F, G, L, R, S, U, Escape, F1, F2, F3 }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        /// <summary>
        /// An unknown axis name gives 0 here, where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Math.Sign(Engine.axes.x) : axis == "Vertical" ? Math.Sign(Engine.axes.y) : 0;
    }

    public static class Time
    {
        /// <summary>
        /// A constant frame length, unlike Unity's measured deltaTime.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
        public static void LogError(object message) => Engine.Out.WriteLine("[error] " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        public static int height = 1080;
        public static void SetResolution(int w, int h, bool fullscreen) { height = h; }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
        /// <summary>max included.</summary>
        public static float Range(float min, float max) => min + (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)) * (max - min);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class TextAreaAttribute : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
