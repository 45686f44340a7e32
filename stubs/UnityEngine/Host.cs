// The stand-in's host loop (Unity can't be had here): it runs the frames of the one scene, calling
// the behaviours' messages in the engine's order, and resets the scene, clock and device.
using System.Linq;

namespace UnityEngine
{
    public static partial class Host
    {
        // Runs that many frames of the given step: Start, FixedUpdate, the physics step, Update,
        // coroutines, tweens and operations, the stand-in's own components, then LateUpdate.
        public static void Run(int frames = 1, float step = 0.02f)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.unscaledDeltaTime = step;
                Time.deltaTime = step * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.unscaledTime += step;
                Time.realtimeSinceStartup += step;
                Time.frameCount++;
                foreach (var b in Live())
                    if (!b.started && b.IsLive)
                    {
                        b.started = true;
                        b.SendMessage("Start");
                    }
                Send("FixedUpdate");
                StepPhysics();
                Send("Update");
                foreach (var b in Live()) b.StepCoroutines();
                StepTweens();
                StepOperations();
                foreach (var b in GameObject.scene.ToArray().SelectMany(g => g.components.OfType<Behaviour>()).ToArray())
                    if (b.isActiveAndEnabled) b.HostFrame();
                Send("LateUpdate");
                Input.EndFrame();
            }
        }

        static MonoBehaviour[] Live() =>
            GameObject.scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.IsLive).ToArray();

        static void Send(string message)
        {
            foreach (var b in Live())
                if (b.IsLive && b.started) b.SendMessage(message);
        }

        // An empty scene, a fresh clock and device, as at the start of a run.
        public static void Reset()
        {
            GameObject.scene.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Debug.messages.Clear();
            ResetPhysics();
            ResetUI();
            ResetGraphics();
            ResetApplication();
        }

        // Filled by the parts of the stand-in that have state of their own.
        static partial void StepPhysics();
        static partial void StepTweens();
        static partial void StepOperations();
        static partial void ResetPhysics();
        static partial void ResetUI();
        static partial void ResetGraphics();
        static partial void ResetApplication();
    }
}
