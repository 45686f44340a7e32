// Part of the stand-in for Unity's Playables (Unity can't be had here): playables in a graph, with
// their behaviours, inputs and input weights, local times, durations and speeds, and the assets
// that make them. A graph is evaluated by the PlayableDirector that built it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public struct FrameData { }

    public interface IPlayableBehaviour
    {
        void OnBehaviourPlay(Playable playable, FrameData info);
        void OnBehaviourPause(Playable playable, FrameData info);
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        // Called on a root playable's behaviour before each evaluation: sets its inputs' weights,
        // times and activity (the timeline sets its clips' here).
        internal virtual void PrepareFrame(Playable playable) { }
    }

    public abstract partial class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration => double.PositiveInfinity;
    }

    // One playable: its behaviour, its inputs (null where unconnected) with their weights, its local
    // time, duration and speed; active while it takes part in the evaluation (a clip under the
    // time), playing while its behaviour has been told so.
    internal sealed class PlayableNode
    {
        internal Graph graph;
        internal IPlayableBehaviour behaviour;
        internal readonly List<PlayableNode> inputs = new List<PlayableNode>();
        internal readonly List<float> weights = new List<float>();
        internal double time, duration = double.PositiveInfinity, speed = 1;
        internal bool active = true, playing;
    }

    public interface IPlayable { PlayableHandle GetHandle(); }

    public struct PlayableHandle
    {
        internal readonly PlayableNode node;
        internal PlayableHandle(PlayableNode node) { this.node = node; }
    }

    public struct Playable : IPlayable
    {
        internal readonly PlayableNode node;
        internal Playable(PlayableNode node) { this.node = node; }

        public static Playable Null => default;
        public static Playable Create(PlayableGraph graph, int inputCount = 0) => new Playable(graph.Add(null, inputCount));
        public PlayableHandle GetHandle() => new PlayableHandle(node);
    }

    public struct ScriptPlayable<T> : IPlayable where T : class, IPlayableBehaviour, new()
    {
        static readonly MethodInfo copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        readonly PlayableNode node;
        ScriptPlayable(PlayableNode node) { this.node = node; }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => new ScriptPlayable<T>(graph.Add(new T(), inputCount));

        // The playable runs a copy of the template (a new behaviour if there is none).
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0) =>
            new ScriptPlayable<T>(graph.Add(template == null ? new T() : (T)copy.Invoke(template, null), inputCount));

        public T GetBehaviour() => node?.behaviour as T;
        public PlayableHandle GetHandle() => new PlayableHandle(node);

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.node);

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && !(playable.node.behaviour is T))
                throw new InvalidCastException($"Incompatible handle: cannot cast a playable of {playable.node.behaviour?.GetType().Name ?? "no behaviour"} to ScriptPlayable<{typeof(T).Name}>.");
            return new ScriptPlayable<T>(playable.node);
        }
    }

    public static class PlayableExtensions
    {
        static PlayableNode Node<U>(U playable) where U : struct, IPlayable =>
            playable.IsValid() ? playable.GetHandle().node : throw new InvalidOperationException("The playable is invalid.");

        public static bool IsValid<U>(this U playable) where U : struct, IPlayable => playable.GetHandle().node is PlayableNode n && !n.graph.destroyed;
        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable => Node(playable).inputs.Count;
        public static Playable GetInput<U>(this U playable, int inputIndex) where U : struct, IPlayable => new Playable(Node(playable).inputs[inputIndex]);
        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable => Node(playable).weights[inputIndex];
        public static double GetTime<U>(this U playable) where U : struct, IPlayable => Node(playable).time;
        public static double GetDuration<U>(this U playable) where U : struct, IPlayable => Node(playable).duration;
        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable => Node(playable).speed = value;
    }

    // A graph's playables and outputs (a source playable and the asset whose binding it plays on).
    internal sealed class Graph
    {
        internal readonly PlayableDirector director;
        internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
        internal readonly List<(Object reference, PlayableNode source)> outputs = new List<(Object, PlayableNode)>();
        internal bool destroyed;

        internal Graph(PlayableDirector director) { this.director = director; }

        // The playables that are no other's input, in the order they were made.
        internal PlayableNode[] Roots() => nodes.Where(n => !nodes.Any(o => o.inputs.Contains(n))).ToArray();

        internal void Evaluate(double time, bool playing)
        {
            foreach (var root in Roots())
            {
                root.time = time;
                (root.behaviour as PlayableBehaviour)?.PrepareFrame(new Playable(root));
            }
            SetPlaying(playing);
            foreach (var (reference, source) in outputs) Process(source, director.GetGenericBinding(reference));
        }

        // OnBehaviourPause of the playables that stop first, then OnBehaviourPlay of those that start.
        internal void SetPlaying(bool playing)
        {
            foreach (var n in nodes.ToArray())
                if (n.playing && !(playing && n.active))
                {
                    n.playing = false;
                    n.behaviour?.OnBehaviourPause(new Playable(n), default);
                }
            foreach (var n in nodes.ToArray())
                if (!n.playing && playing && n.active)
                {
                    n.playing = true;
                    n.behaviour?.OnBehaviourPlay(new Playable(n), default);
                }
        }

        // The active inputs first, then the playable itself.
        static void Process(PlayableNode node, object playerData)
        {
            if (node == null || !node.active) return;
            foreach (var input in node.inputs) Process(input, playerData);
            node.behaviour?.ProcessFrame(new Playable(node), default, playerData);
        }
    }

    public struct PlayableGraph
    {
        internal readonly Graph graph;
        internal PlayableGraph(Graph graph) { this.graph = graph; }

        Graph Valid() => IsValid() ? graph : throw new InvalidOperationException("The PlayableGraph is invalid.");

        public bool IsValid() => graph != null && !graph.destroyed;
        public Playable GetRootPlayable(int index) => new Playable(Valid().Roots()[index]);
        public IExposedPropertyTable GetResolver() => Valid().director;

        internal PlayableNode Add(IPlayableBehaviour behaviour, int inputCount)
        {
            var node = new PlayableNode { graph = Valid(), behaviour = behaviour };
            for (int i = 0; i < inputCount; i++)
            {
                node.inputs.Add(null);
                node.weights.Add(0f);
            }
            graph.nodes.Add(node);
            return node;
        }

        internal void Connect(Playable source, Playable destination, int inputPort)
        {
            var inputs = destination.node.inputs;
            while (inputs.Count <= inputPort)
            {
                inputs.Add(null);
                destination.node.weights.Add(0f);
            }
            inputs[inputPort] = source.node;
        }

        internal void AddOutput(Object reference, Playable source) => Valid().outputs.Add((reference, source.node));
    }
}
