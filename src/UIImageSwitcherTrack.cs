/*
 * A Timeline track for image-switching clips; its mixer is never initialized with an Image, so its
 * own callbacks change nothing.
 */
using UnityEngine.Timeline;
using UnityEngine.Playables;

[TrackColor(1f, 0.5f, 0f)]
[TrackClipType(typeof(UIImageSwitcherPlayableAsset))]
public class UIImageSwitcherTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, UnityEngine.GameObject go, int inputCount)
    {
        return ScriptPlayable<UIImageSwitcherPlayable>.Create(graph, inputCount);
    }
}
