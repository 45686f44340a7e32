// Part of the stand-in for UnityEngine (Unity can't be had here): scenes loaded asynchronously, one
// after another, each becoming the active scene when its operation is done. A scene's content is
// not rebuilt.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        // Operations run in turn: one that waits for activation holds back those after it.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(() => active = sceneName);
            loading.Add(op);
            return op;
        }

        internal static void Step()
        {
            if (loading.Count > 0 && loading[0].Step()) loading.RemoveAt(0);
        }

        internal static void Reset()
        {
            loading.Clear();
            active = "";
        }
    }
}
