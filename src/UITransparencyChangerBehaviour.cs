using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

[Serializable]
public class UITransparencyChangerBehaviour : PlayableBehaviour
{
    public string elementTag;
    public float startAlpha = 1f;
    public float endAlpha;
    private List<Graphic> uiElements;
    private bool initialized = false;

    //will be called at the lenght of the clip
    //constantly ajust the alpha of the objexts --> applys the effect to the timeline

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {

        // Null when the track has no bound object, so nothing is faded.
        GameObject player = playerData as GameObject;

        // Ensure initialization only happens once
        if (!initialized && player != null)
        {
            // Find UI elements once at the start of the clip
            uiElements = new List<Graphic>(player.GetComponentsInChildren<Graphic>());
            // The list is taken once per clip instance. Graphics added later, or inactive at that
            // moment, are never faded.
            initialized = true;
        }

        // If there are no UI elements to process, exit early
        if (uiElements == null || uiElements.Count == 0)
        {
            return;
        }

        // Calculate progress based on the playable's time (0 to 1 normalized from clip runtime)
        float progress = (float)(playable.GetTime() / playable.GetDuration());

        // Linearly interpolate the alpha value
        float alpha = Mathf.Lerp(startAlpha, endAlpha, progress);

        // Apply the interpolated alpha to each UI graphic
        foreach (Graphic element in uiElements)
        {
            // Only alpha is overwritten, and it is not restored after the clip.
            Color color = element.color;
            color.a = alpha;
            element.color = color;

        }

    }
  
}
