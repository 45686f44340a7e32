/*
 * A Timeline track bound to a GameObject and holding UITransparencyChangerClip clips. It creates a
 * UITransparencyChangerMixerBehaviour playable with one input per clip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

[TrackColor(0.1f, 0.9f, 0.1f)]
[TrackClipType(typeof(UITransparencyChangerClip))]
[TrackBindingType(typeof(GameObject))]
public class UITransparencyChangerTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<UITransparencyChangerMixerBehaviour>.Create(graph, inputCount);
    }
}
