// Stand-in for the Unity 4 engine (not the engine): time, input, the immediate-mode GUI, the screen,
// saved preferences, quality levels, level loading and the log. The GUI draws nothing; it keeps the
// texts of the last pass and answers the clicks and slider values that the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static float timeSinceLevelLoad { get { return time - Host.levelStart; } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Escape, LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1 }

    // Reads what the host set for this frame.
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
        /// <summary>
        /// A held key counts as pressed here, unlike Unity, where GetKeyDown is true only in the
        /// frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return Host.keys.Contains(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { float v; return Host.axes.TryGetValue(axisName, out v) ? v : 0; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool lockCursor;
    }

    public class GUIStyle { }
    public class GUISkin { public GUIStyle box = new GUIStyle(); }

    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();
        public static void DrawTexture(Rect position, Texture2D image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical(GUIStyle style = null) { }
        public static void EndVertical() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static void Label(string text) { Host.texts.Add(text); }
        public static bool Button(string text) { Host.texts.Add(text); return Host.clicks.Contains(text); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue)
        {
            float v;
            return Host.sliders.TryGetValue(Host.sliderCount++, out v) ? v : value;
        }
    }

    // Kept while the process runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) ? (float)v : defaultValue; }
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) ? (int)v : defaultValue; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
    }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void IncreaseLevel() { level = Math.Min(level + 1, names.Length - 1); }
        public static void DecreaseLevel() { level = Math.Max(level - 1, 0); }
    }

    // A load takes effect when the next frame begins.
    public static class Application
    {
        public static int loadedLevel;
        public static string loadedLevelName = "";
        public static bool isWebPlayer { get { return false; } }
        public static void LoadLevel(int index) { Host.pendingLevel = index; }
        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static void Quit() { Host.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message.ToString()); }
        /// <summary>
        /// The "Error: " prefix comes from this stub; Unity's LogError logs the message as given.
        /// </summary>
        public static void LogError(object message) { Host.Print("Error: " + message); }
    }
}
