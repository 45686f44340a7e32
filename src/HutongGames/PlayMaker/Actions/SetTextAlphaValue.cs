/*
 * Fades a UI Text's alpha from startAlpha up to vertexAlpha by vertexTime, then back down to
 * startAlpha by totalTime, and then finishes. OnEnter sets the start alpha and zeroes the timer.
 * OnUpdate adds scaled frame time and picks the rising or falling half of the curve. Only alpha
 * changes; the text's RGB is carried over on every write.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Change the alpha of a UI Text component over time.")]
    public class SetTextAlphaValue : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The UI Text to change alpha.")]
        public FsmOwnerDefault uiText;

        [Tooltip("Total time for the alpha change.")]
        public FsmFloat totalTime;

        [Tooltip("Time at which the alpha reaches its peak.")]
        public FsmFloat vertexTime;

        [Tooltip("Start alpha value.")]
        public FsmFloat startAlpha;

        [Tooltip("Vertex alpha value.")]
        public FsmFloat vertexAlpha;

        private Text textComponent;
        /// <summary>
        /// Seconds since entry, accumulated from Time.deltaTime, so it pauses when Time.timeScale
        /// is 0.
        /// </summary>
        private float elapsedTime;

        public override void Reset()
        {
            uiText = null;
            totalTime = 1f;
            vertexTime = 0.5f;
            startAlpha = 0f;
            vertexAlpha = 1f;
        }

        public override void OnEnter()
        {
            GameObject uiTextGameObject = Fsm.GetOwnerDefaultTarget(uiText);
            if (uiTextGameObject == null || !uiTextGameObject.TryGetComponent(out textComponent))
            {
                Finish();
                return;
            }

            // Color is a struct, so the alpha is changed by building a new Color from the current
            // RGB and assigning it back.
            textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, startAlpha.Value);
            elapsedTime = 0f;
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime < totalTime.Value)
            {
                // This is the rising half. Example with the defaults (total 1, vertex 0.5, start
                // 0, vertex alpha 1): at 0.25 s the alpha is 0.5.
                float alpha = Mathf.Lerp(startAlpha.Value, vertexAlpha.Value, elapsedTime / vertexTime.Value);

                if (elapsedTime >= vertexTime.Value)
                {
                    // Past the vertex, this overrides the rising value with the falling half. With
                    // the defaults, at 0.75 s t is 0.25 / 0.5 = 0.5 and the alpha is back to 0.5.
                    alpha = Mathf.Lerp(vertexAlpha.Value, startAlpha.Value, (elapsedTime - vertexTime.Value) / (totalTime.Value - vertexTime.Value));
                }

                textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, alpha);
            }
            else
            {
                // The final frame restores startAlpha exactly, because the last interpolated frame
                // may stop short of it. No event is sent; the action only finishes.
                textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, startAlpha.Value);
                Finish();
            }
        }
    }
}
