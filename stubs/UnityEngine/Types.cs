// Stand-in for the Unity 3.x engine (not Unity's code): plain value types and assets, only the members src/ calls.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Prints up to two decimals with trailing zeros dropped, where Unity prints one fixed
        /// decimal.
        /// </summary>
        public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This Quaternion has no fields, so identity holds no rotation, unlike Unity's (0, 0, 0,
        /// 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Font : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { public Texture mainTexture; }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor }

    public enum KeyCode
    {
        None = 0, Return = 13, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public enum EventType { Repaint, KeyDown }

    public class Event
    {
        public EventType type;
        public KeyCode keyCode;
        public static Event current { get { return Engine.currentEvent; } }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class Coroutine : YieldInstruction { }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
        public static int Max(int a, int b) { return System.Math.Max(a, b); }
        public static float Round(float f) { return (float)System.Math.Round(f); }
    }
}
