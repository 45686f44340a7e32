/*
 * Fades a UI panel's CanvasGroup from startAlpha to targetAlpha over a duration. On entry it sets
 * the panel to startAlpha and resets the clock. Each update then interpolates by elapsed time and
 * finishes once the duration has passed. startAlpha is never assigned, so it keeps its default of
 * 0 and every fade begins fully transparent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UI")]
    [Tooltip("Gradually changes the alpha of a specified UI Panel from 0 to a specified value over a specified time period.")]
    public class SetUiPanelAlphaForTime : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CanvasGroup))]
        [Tooltip("The UI Panel to change the alpha of.")]
        public FsmOwnerDefault uiPanel;

        [RequiredField]
        [Tooltip("The target alpha value.")]
        public FsmFloat targetAlpha;

        [RequiredField]
        [Tooltip("The time period over which to change the alpha.")]
        public FsmFloat duration;

        private CanvasGroup canvasGroup;
        /// <summary>
        /// Holds its default 0, as no code here writes to it.
        /// </summary>
        private float startAlpha;
        private float elapsedTime;

        public override void Reset()
        {
            uiPanel = null;
            targetAlpha = 1f;
            duration = 1f;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(uiPanel);
            if (go != null)
            {
                canvasGroup = go.GetComponent<CanvasGroup>();
                if (canvasGroup == null)
                {
                    LogError("Missing CanvasGroup component.");
                    Finish();
                    return;
                }
                // Snapping to the start value first means the fade does not begin from whatever
                // alpha the panel had before.
                canvasGroup.alpha = startAlpha;
            }
            else
            {
                Finish();
                return;
            }

            elapsedTime = 0f;
        }

        public override void OnUpdate()
        {
            // Also catches a CanvasGroup destroyed during the fade, since Unity reports destroyed
            // components as null.
            if (canvasGroup == null)
            {
                Finish();
                return;
            }

            elapsedTime += Time.deltaTime;
            // For example, with duration 2 and 0.5 seconds elapsed, t is 0.25 and a target of 1
            // gives alpha 0.25.
            float t = Mathf.Clamp01(elapsedTime / duration.Value);
            canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha.Value, t);

            // Compared on raw elapsed time. The alpha was already set to the target on this frame
            // because t is clamped to 1.
            if (elapsedTime >= duration.Value)
            {
                Finish();
            }
        }
    }
}
