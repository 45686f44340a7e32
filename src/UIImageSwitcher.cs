/*
 * A Timeline clip that swaps an Image's sprite while the clip plays and restores the earlier
 * sprite when it pauses. The asset resolves its exposed Image through the graph's resolver, hands
 * it to the behaviour, then copies its sprite across.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class UIImageSwitcherPlayable : PlayableBehaviour
{
    public Sprite sprite;
    private Image image;
    private Sprite initialSprite;

    /// <summary>
    /// The sprite captured here at creation is what pausing restores, not any sprite shown later.
    /// </summary>
    public void Initialize(Image image)
    {
        this.image = image;
        if (image != null)
            initialSprite = image.sprite;
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (image != null && sprite != null)
        {
            image.sprite = sprite;
        }

    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (image != null)
        {
            image.sprite = initialSprite;
        }
    }
}

[System.Serializable]
public class UIImageSwitcherPlayableAsset : PlayableAsset
{
    public ExposedReference<Image> image;
    public Sprite sprite; 
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<UIImageSwitcherPlayable>.Create(graph);
        var behaviour = playable.GetBehaviour();
        var image = this.image.Resolve(graph.GetResolver());
        behaviour.Initialize(image);
        behaviour.sprite = this.sprite; 
        return playable;
    }
}
