using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class TransformTweenClip : PlayableAsset, ITimelineClipAsset
{
    // All clip capabilities, including blending for overlapping clips
    public ClipCaps clipCaps => ClipCaps.All;

    // The playable behaviour containing the start and end positions
    public TransformTweenBehaviour template = new TransformTweenBehaviour();

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        // Create copies the template, so each clip instance gets its own positions.
        return ScriptPlayable<TransformTweenBehaviour>.Create(graph, template);
    }
}
