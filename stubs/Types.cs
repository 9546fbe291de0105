// Stand-in for the Unity engine: values, assets and services that the scripts in src/ call.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public bool mute { get; set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame is 1/60 s, so every run comes out the same.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitCalled = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The assets of type T registered under path or a folder below it, in the order registered.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.assets.Where(entry => entry.folder == path || entry.folder.StartsWith(path + "/")).Select(entry => entry.asset).OfType<T>().ToArray();

        public static void UnloadUnusedAssets()
        {
        }
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase { get; }
        public int fingerId { get; }
    }

    /// <summary>
    /// A mouse: the host sets for a frame whether the pointer went down; there are no touches.
    /// </summary>
    public static class Input
    {
        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.pointerDown;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    }
}
