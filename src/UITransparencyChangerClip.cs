using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI; // Include UI namespace for handling UI elements

[Serializable]
public class UITransparencyChangerClip : PlayableAsset, ITimelineClipAsset
{
    // Override the clipCaps to enable all clip capabilities, including blending for overlapping clips
    public ClipCaps clipCaps => ClipCaps.All;

    // The playable behaviour containing the alpha properties
    public UITransparencyChangerBehaviour template = new UITransparencyChangerBehaviour();

    // CreatePlayable method to define how the clip is created as a Playable object
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        // Create copies the template, so each clip instance gets its own initialized flag and
        // element list.
        return ScriptPlayable<UITransparencyChangerBehaviour>.Create(graph, template);
    }
}
