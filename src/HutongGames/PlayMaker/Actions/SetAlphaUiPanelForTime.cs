/*
 * Pulses the alpha of the target's Image. It rises from startAlpha to vertexAlpha until
 * vertexTime, then falls back toward startAlpha until totalTime. At that point it is set to
 * startAlpha and the action finishes. Time is counted with scaled frame time, starting from zero
 * on entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Change the alpha of a UI Panel's Image component over time.")]
    public class SetAlphaUiPanelForTime : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The UI Panel to change alpha.")]
        public FsmOwnerDefault uiPanel;

        [Tooltip("Total time for the alpha change.")]
        public FsmFloat totalTime;

        [Tooltip("Time at which the alpha reaches its peak.")]
        public FsmFloat vertexTime;

        [Tooltip("Start alpha value.")]
        public FsmFloat startAlpha;

        [Tooltip("Vertex alpha value.")]
        public FsmFloat vertexAlpha;

        private Image panelImage;
        private float elapsedTime;

        public override void Reset()
        {
            uiPanel = null;
            totalTime = 1f;
            vertexTime = 0.5f;
            startAlpha = 0f;
            vertexAlpha = 1f;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(uiPanel);
            // A missing target or a missing Image ends the action at once.
            if (go == null || !go.TryGetComponent(out panelImage))
            {
                Finish();
                return;
            }

            // Initialize the alpha value
            panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, startAlpha.Value);
            elapsedTime = 0f;
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime < totalTime.Value)
            {
                // Lerp clamps its factor, so past vertexTime this first value would stay at
                // vertexAlpha; the next branch replaces it.
                float alpha = Mathf.Lerp(startAlpha.Value, vertexAlpha.Value, elapsedTime / vertexTime.Value);
                if (elapsedTime >= vertexTime.Value)
                {
                    // Example with the defaults (total 1, vertex 0.5, alpha 0 to 1): at 0.25 s
                    // alpha is 0.5, at 0.5 s it is 1, and at 0.75 s it is 0.5 again.
                    alpha = Mathf.Lerp(vertexAlpha.Value, startAlpha.Value, (elapsedTime - vertexTime.Value) / (totalTime.Value - vertexTime.Value));
                }

                panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, alpha);
            }
            else
            {
                panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, startAlpha.Value);
                Finish();
            }
        }
    }
}
