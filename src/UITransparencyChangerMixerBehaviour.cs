/*
 * Sets the alpha of every Graphic under the track's bound GameObject. Each clip moves linearly
 * from its start alpha to its end alpha over its own duration, and the results of all clips are
 * combined as a weighted average using the clip weights.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITransparencyChangerMixerBehaviour : PlayableBehaviour
{
    private List<Graphic> uiElements;
    private bool initialized = false;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // If the track is bound to something other than a GameObject, this yields null and no
        // graphics are collected.
        GameObject trackBinding = playerData as GameObject;

        // 最初の一度だけbindingからUI要素を取得
        if (!initialized && trackBinding != null)
        {
            // The list is filled only once, so graphics added later or a later change of binding
            // are not picked up, and children that are inactive at this point are skipped by the
            // default call.
            uiElements = new List<Graphic>(trackBinding.GetComponentsInChildren<Graphic>());
            initialized = true;
        }

        if (uiElements == null || uiElements.Count == 0)
        {
            return;
        }

        int inputCount = playable.GetInputCount();
        float totalWeight = 0f;
        float accumulatedAlpha = 0f;

        for (int i = 0; i < inputCount; i++)
        {
            // クリップごとのウエイトを取得
            float weight = playable.GetInputWeight(i);

            // The cast assumes every input on this track is a playable of that behaviour type.
            ScriptPlayable<UITransparencyChangerBehaviour> inputPlayable = (ScriptPlayable<UITransparencyChangerBehaviour>)playable.GetInput(i);
            UITransparencyChangerBehaviour input = inputPlayable.GetBehaviour();

            // Example: start 0, end 1 and a clip 0.5s into a 2s duration gives an alpha of 0.25.
            float clipAlpha = Mathf.Lerp(input.startAlpha, input.endAlpha, (float)(inputPlayable.GetTime() / inputPlayable.GetDuration()));
            accumulatedAlpha += clipAlpha * weight;
            totalWeight += weight;
        }

        // 重みの合計が0より大きい場合にのみ、加重平均を計算して適用
        if (totalWeight > 0f)
        {
            // Dividing by the total weight makes this a true average: weights 0.5 and 0.5 with
            // alphas 0.2 and 0.6 give 0.4. When the total weight is zero, the graphics keep their
            // last alpha.
            accumulatedAlpha /= totalWeight;
            foreach (Graphic ui in uiElements)
            {
                Color c = ui.color;
                // Only alpha changes; each graphic keeps its own RGB values.
                c.a = accumulatedAlpha;
                ui.color = c;
            }
        }
    }
}
