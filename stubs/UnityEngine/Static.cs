// Stand-in for the Unity 3.x engine (not Unity's code): its static services, the screen and the input.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Engine.frameTime; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        public static int seed { set { generator = new System.Random(value); } }
        public static float value { get { return (float)generator.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768, and SetResolution ignores its arguments, unlike Unity, which
        /// reports and changes the real screen.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && Engine.keyDown == key; }
    }

    public static class Resources
    {
        /// <summary>
        /// Any path gives a new asset GameObject whatever type is asked, where Unity returns null
        /// for a missing resource.
        /// </summary>
        public static Object Load(string path, System.Type systemTypeInstance) { return new GameObject(path, true); }
    }

    // The screen: labels and fields are recorded in drawing order; the typed text goes to the field it was typed into.
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        private static string nextControlName = string.Empty;
        private static string focusedControl = string.Empty;

        public static void SetNextControlName(string name) { nextControlName = name; }
        public static string GetNameOfFocusedControl() { return focusedControl; }

        public static void Label(Rect position, string text, GUIStyle style) { Engine.guiItems.Add("label: " + text); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field(text, maxLength, (char)0); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return Field(text, int.MaxValue, (char)0); }
        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return Field(password, int.MaxValue, maskChar); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            func(id);
            return clientRect;
        }

        private static string Field(string text, int maxLength, char mask)
        {
            int index = Engine.fieldCount++;
            string typed;
            if (Engine.typed.TryGetValue(index, out typed))
            {
                Engine.typed.Remove(index);
                text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
                focusedControl = nextControlName;
            }
            nextControlName = string.Empty;
            string shown = mask == (char)0 ? text : new string(mask, (text ?? string.Empty).Length);
            Engine.guiItems.Add("field " + index + ": " + shown);
            return text;
        }
    }

    // Kept in a file in the data folder, so that they outlast the program.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in a tab-separated file rewritten on every set, where Unity on Windows stores them
        /// in the registry.
        /// </summary>
        private static Dictionary<string, string> values;
        private static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
            }
            return values;
        }

        private static void Set(string key, string value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key) { string v; return Values().TryGetValue(key, out v) ? int.Parse(v) : 0; }
        public static string GetString(string key) { string v; return Values().TryGetValue(key, out v) ? v : string.Empty; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public static class Application
    {
        internal static bool quitting;
        internal static string pendingLevel;
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always WindowsPlayer, even where Unity would report the editor.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

        // The folder <GameName>_Data beside the program, holding Config.xml.
        public static string dataPath
        {
            get { return Directory.GetDirectories(System.AppContext.BaseDirectory, "*_Data")[0].Replace('\\', '/'); }
        }

        public static void LoadLevel(string name) { pendingLevel = name; }
        public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }
        public static void CancelQuit() { quitting = false; }
        public static void Quit()
        {
            quitting = true;
            foreach (MonoBehaviour b in Engine.Live()) Engine.Call(b, "OnApplicationQuit", null);
        }
    }
}
