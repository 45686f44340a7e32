// Part of the stand-in for Unity's Playables (Unity can't be had here): the PlayableDirector, which
// plays a PlayableAsset (a timeline) through a graph built from it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    // Play builds the graph from the asset (the director resolving its exposed references, each
    // output playing on the object bound to its track) and plays it; while it plays, each frame its
    // time advances by the scaled frame time times the root playable's speed and the graph is
    // evaluated; past the asset's duration it stops, as with the wrap mode None.
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        readonly Dictionary<PropertyName, Object> references = new Dictionary<PropertyName, Object>();
        PlayableAsset asset;
        PlayableGraph graph;

        public PlayableAsset playableAsset
        {
            get => asset;
            set
            {
                if (asset == value) return;
                Stop();
                asset = value;
            }
        }

        public PlayableGraph playableGraph => graph;
        public PlayState state { get; private set; }
        public double time { get; set; }
        public double duration => asset == null ? 0 : asset.duration;

        public void Play()
        {
            if (asset == null) return;
            Build();
            state = PlayState.Playing;
        }

        // Keeps the graph and the time; the playing clips are paused.
        public void Pause()
        {
            state = PlayState.Paused;
            if (graph.IsValid()) graph.graph.SetPlaying(false);
        }

        // Pauses, destroys the graph and sets the time back to 0.
        public void Stop()
        {
            Pause();
            if (graph.IsValid()) graph.graph.destroyed = true;
            graph = default;
            time = 0;
        }

        // Discards the graph and builds a new one from the asset; Play then plays the new one.
        public void RebuildGraph()
        {
            if (graph.IsValid()) graph.graph.destroyed = true;
            graph = default;
            if (asset != null) Build();
        }

        // Evaluates the graph at the current time at once (building it if needed).
        public void Evaluate()
        {
            if (asset == null) return;
            Build();
            graph.graph.Evaluate(time, state == PlayState.Playing);
        }

        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;
        public Object GetGenericBinding(Object key) => key != null && bindings.TryGetValue(key, out var value) ? value : null;

        public void SetReferenceValue(PropertyName id, Object value) => references[id] = value;
        public Object GetReferenceValue(PropertyName id, out bool idValid) => (idValid = references.TryGetValue(id, out var value)) ? value : null;

        internal override void HostFrame()
        {
            if (state != PlayState.Playing || !graph.IsValid()) return;
            time += Time.deltaTime * (graph.graph.Roots().FirstOrDefault()?.speed ?? 1);
            if (time > duration) Stop();
            else Evaluate();
        }

        void Build()
        {
            if (graph.IsValid()) return;
            graph = new PlayableGraph(new Graph(this));
            asset.CreatePlayable(graph, gameObject);
        }
    }
}
