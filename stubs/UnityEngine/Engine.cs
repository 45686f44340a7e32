// Part of the stand-in for UnityEngine (Unity can't be had here): Time, the Input device, Screen and
// Debug's console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Members are numbered in order from zero here, while Unity gives most keys their character
    /// codes, so casting between int and KeyCode gives other results than in Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    // The keyboard and mouse as one device: the example and tests hold keys, press and release
    // buttons, move the mouse and set axes; a button's press or release lasts one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        /// <summary>
        /// An axis never set gives 0 here, while Unity throws an ArgumentException for an axis not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static void ResetInputAxes()
        {
            axes.Clear();
            held.Clear();
            buttons.Clear();
            EndFrame();
        }

        public static void PressKey(KeyCode key) => held.Add(key);
        public static void PressMouseButton(int button) { if (buttons.Add(button)) buttonsDown.Add(button); }
        public static void ReleaseMouseButton(int button) { if (buttons.Remove(button)) buttonsUp.Add(button); }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            ResetInputAxes();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    // The console: every message is printed and kept, with its type, until the host is reset.
    public static class Debug
    {
        public static readonly List<(LogType type, string message)> messages = new List<(LogType, string)>();

        static void Write(LogType type, object message)
        {
            messages.Add((type, message?.ToString()));
            Console.WriteLine(type == LogType.Log ? $"{message}" : $"{type}: {message}");
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context is ignored here, while in Unity it names the object the message is about.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
    }
}
