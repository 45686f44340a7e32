// Part of the stand-in for UnityEngine (Unity can't be had here): the application (playing, quitting,
// its persistent data folder), the quality levels, text assets and asynchronous operations, and the
// host's hooks that step tweens and operations and reset them with the application's state.
using System;
using System.IO;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        static readonly string defaultDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in", Environment.ProcessId.ToString());

        public static bool isPlaying { get; private set; } = true;

        // Where Easy Save and the project keep their files; set it to keep them elsewhere.
        public static string persistentDataPath { get; set; } = defaultDataPath;

        public static event Action quitting;

        // Quits as the host would: raises quitting once; the application is then no longer playing.
        public static void Quit()
        {
            if (!isPlaying) return;
            quitting?.Invoke();
            isPlaying = false;
        }

        internal static void Reset()
        {
            isPlaying = true;
            quitting = null;
            persistentDataPath = defaultDataPath;
        }
    }

    // The quality levels of a new project's settings; the current one is an index into names.
    public static class QualitySettings
    {
        static readonly string[] levels = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int current = levels.Length - 1;

        public static string[] names => (string[])levels.Clone();

        public static int GetQualityLevel() => current;

        // An index outside names changes nothing.
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            if (index >= 0 && index < levels.Length) current = index;
        }

        internal static void Reset() => current = levels.Length - 1;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    // A scene load: its progress rises by 0.1 a frame to 0.9, where it waits until
    // allowSceneActivation is set; the next frame activates the scene, and it is done.
    public class AsyncOperation : YieldInstruction
    {
        readonly Action activate;
        int frames;

        internal AsyncOperation(Action activate) { this.activate = activate; }

        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        // One frame of the operation; true once it is done.
        internal bool Step()
        {
            if (progress < 0.9f) progress = ++frames / 10f;
            else if (allowSceneActivation && !isDone)
            {
                progress = 1f;
                isDone = true;
                activate();
            }
            return isDone;
        }
    }

    public static partial class Host
    {
        static partial void StepTweens() => Tween.StepAll();
        static partial void StepOperations() => SceneManager.Step();

        static partial void ResetApplication()
        {
            Application.Reset();
            QualitySettings.Reset();
            Screen.fullScreen = true;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            SceneManager.Reset();
            Tween.KillAll();
        }
    }
}
