// Part of the stand-in for Unity's Timeline (Unity can't be had here): a TimelineAsset of tracks,
// tracks of clips (start, duration, asset) and markers, and the playable that a director plays:
// each track's mixer with one input per clip, weighted 1 while the time lies inside the clip.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = ~None }

    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

    public interface IPropertyCollector { }

    public interface IMarker { double time { get; set; } }

    public abstract class Marker : ScriptableObject, IMarker
    {
        public double time { get; set; }
    }

    public class SignalEmitter : Marker { }

    public class TimelineClip
    {
        public double start { get; set; }
        public double duration { get; set; }
        public double end => start + duration;
        public Object asset { get; set; }
    }

    public abstract partial class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();
        readonly List<IMarker> markers = new List<IMarker>();

        public IEnumerable<IMarker> GetMarkers() => markers;

        // A clip of a new T, 5 s long, after the track's last clip; T must be one of the track's
        // TrackClipTypes.
        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            if (!GetType().GetCustomAttributes(typeof(TrackClipTypeAttribute), true).Any(a => ((TrackClipTypeAttribute)a).inspectedType.IsAssignableFrom(typeof(T))))
                throw new InvalidOperationException($"Clips of type {typeof(T).Name} are not permitted on tracks of type {GetType().Name}.");
            var clip = new TimelineClip { asset = CreateInstance<T>(), start = clips.Count == 0 ? 0 : clips.Max(c => c.end), duration = 5 };
            clips.Add(clip);
            return clip;
        }

        public T CreateMarker<T>(double time) where T : ScriptableObject, IMarker
        {
            var marker = CreateInstance<T>();
            marker.time = time;
            markers.Add(marker);
            return marker;
        }

        internal double end => clips.Select(c => c.end).Concat(markers.Select(m => m.time)).DefaultIfEmpty(0).Max();

        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) => Playable.Null;

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Create(graph, inputCount);

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver) { }
    }

    public class MarkerTrack : TrackAsset { }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public IEnumerable<TrackAsset> GetOutputTracks() => tracks;

        public T CreateTrack<T>(string trackName) where T : TrackAsset, new()
        {
            var track = CreateInstance<T>();
            track.name = trackName;
            tracks.Add(track);
            return track;
        }

        public override double duration => tracks.Select(t => t.end).DefaultIfEmpty(0).Max();

        // The root: one input per track, the track's mixer (an output played on the track's
        // binding), whose inputs are its clips' playables.
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var root = ScriptPlayable<TimelinePlayable>.Create(graph, tracks.Count);
            for (int i = 0; i < tracks.Count; i++)
            {
                var clips = tracks[i].clips.ToArray();
                var mixer = tracks[i].CreateTrackMixer(graph, owner, clips.Length);
                for (int j = 0; j < clips.Length; j++)
                    graph.Connect(((PlayableAsset)clips[j].asset).CreatePlayable(graph, owner), mixer, j);
                graph.Connect(mixer, root, i);
                graph.AddOutput(tracks[i], mixer);
                root.GetBehaviour().tracks.Add((mixer, clips));
            }
            return root;
        }
    }

    // Sets, before each evaluation, each clip's weight in its mixer (1 inside the clip, 0 outside),
    // its local time and duration, and whether it is active.
    internal sealed class TimelinePlayable : PlayableBehaviour
    {
        internal readonly List<(Playable mixer, TimelineClip[] clips)> tracks = new List<(Playable, TimelineClip[])>();

        internal override void PrepareFrame(Playable playable)
        {
            double now = playable.GetTime();
            foreach (var (mixer, clips) in tracks)
            {
                mixer.node.time = now;
                for (int i = 0; i < clips.Length; i++)
                {
                    var clip = clips[i];
                    bool inside = now >= clip.start && now < clip.end;
                    mixer.node.weights[i] = inside ? 1f : 0f;
                    var input = mixer.node.inputs[i];
                    if (input == null) continue;
                    input.active = inside;
                    input.time = Math.Clamp(now - clip.start, 0, clip.duration);
                    input.duration = clip.duration;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public readonly Color color;
        public TrackColorAttribute(float r, float g, float b) { color = new Color(r, g, b); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;
        public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;
        public TrackBindingTypeAttribute(Type type) { this.type = type; }
    }
}
