/*
 * Fades the alpha of a UI Image in two linear legs: from initialAlpha up to maxAlpha over
 * maxAlphaTime seconds, then on to finalAlpha by totalTime seconds after entry. OnEnter resolves
 * the Image, copies the five inputs into private fields and sets the starting alpha. OnUpdate adds
 * the frame time to elapsedTime and picks the leg, and SetAlpha writes only the colour's alpha
 * channel. Once elapsed time passes totalTime, the alpha snaps to finalAlpha, finishEvent is sent
 * and the action finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Change the alpha value of a specified UI Image over a specified time period.")]
    public class ChangeAlphaValueForUiImageAnimation : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The GameObject with the UI Image component.")]
        public FsmOwnerDefault gameObject;

        [HasFloatSlider(0, 1)]
        [Tooltip("The initial alpha value.")]
        public FsmFloat initialAlpha;

        [HasFloatSlider(0, 1)]
        [Tooltip("The maximum alpha value.")]
        public FsmFloat maxAlpha;

        [HasFloatSlider(0, 1)]
        [Tooltip("The final alpha value.")]
        public FsmFloat finalAlpha;

        [Tooltip("The time to reach the maximum alpha value.")]
        public FsmFloat maxAlphaTime;

        [Tooltip("The total duration of the alpha animation.")]
        public FsmFloat totalTime;

        [Tooltip("Event to send when the alpha animation is complete.")]
        public FsmEvent finishEvent;

        private Image image;
        private float elapsedTime;
        private float initialAlphaValue;
        private float maxAlphaValue;
        private float finalAlphaValue;
        private float maxAlphaDuration;
        private float totalDuration;

        public override void Reset()
        {
            gameObject = null;
            initialAlpha = 0f;
            maxAlpha = 1f;
            finalAlpha = 0f;
            maxAlphaTime = 1f;
            totalTime = 3f;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // Without a target GameObject or an Image on it, the action finishes at once and
            // finishEvent is not sent.
            if (go == null)
            {
                Finish();
                return;
            }

            image = go.GetComponent<Image>();
            if (image == null)
            {
                Finish();
                return;
            }

            // Inputs are copied once here, so changing the FSM variables mid-animation has no
            // effect until the state is entered again.
            initialAlphaValue = initialAlpha.Value;
            maxAlphaValue = maxAlpha.Value;
            finalAlphaValue = finalAlpha.Value;
            maxAlphaDuration = maxAlphaTime.Value;
            totalDuration = totalTime.Value;

            elapsedTime = 0f;
            SetAlpha(initialAlphaValue);
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;

            // First leg: with the defaults (0 up to 1 over 1 s, then down to 0 by 3 s), elapsed
            // 0.5 gives t = 0.5 and alpha 0.5.
            if (elapsedTime <= maxAlphaDuration)
            {
                float t = elapsedTime / maxAlphaDuration;
                SetAlpha(Mathf.Lerp(initialAlphaValue, maxAlphaValue, t));
            }
            else if (elapsedTime <= totalDuration)
            {
                // Second leg measures time from the peak: at elapsed 2 with the defaults, t = (2 -
                // 1) / (3 - 1) = 0.5, so alpha is Lerp(1, 0, 0.5) = 0.5. If totalTime is not
                // greater than maxAlphaTime, this leg is never reached and the alpha jumps
                // straight to finalAlpha.
                float t = (elapsedTime - maxAlphaDuration) / (totalDuration - maxAlphaDuration);
                SetAlpha(Mathf.Lerp(maxAlphaValue, finalAlphaValue, t));
            }
            else
            {
                // The last frame's elapsed time usually overshoots totalTime, so the final value
                // is set here rather than left at the previous frame's interpolated alpha.
                SetAlpha(finalAlphaValue);
                Fsm.Event(finishEvent);
                Finish();
            }
        }

        private void SetAlpha(float alpha)
        {
            if (image != null)
            {
                // Color is a struct, so the copy is edited and assigned back; RGB stay as they
                // were and only alpha changes.
                Color color = image.color;
                color.a = alpha;
                image.color = color;
            }
        }
    }
}
