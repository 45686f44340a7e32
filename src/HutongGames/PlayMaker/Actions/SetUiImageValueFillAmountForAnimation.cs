/*
 * Animates a UI Image's fill from its current amount to a target over a set time. On entry it
 * records the current fill and the start time, and clamps the target into the min–max range. Each
 * frame it interpolates by the share of time elapsed. At the end it sends finishEvent and
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Smoothly animate the fill amount of a UI Image to a target value over a specified duration, with specified min and max values.")]
    public class SetUiImageValueFillAmountForAnimation : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image component to animate.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The target value to animate the fill amount to.")]
        public FsmFloat targetValue;

        [RequiredField]
        [Tooltip("The duration over which to animate the fill amount.")]
        public FsmFloat durationTime;

        [Tooltip("The minimum fill amount value.")]
        public FsmFloat minValue;

        [Tooltip("The maximum fill amount value.")]
        public FsmFloat maxValue;

        [Tooltip("Event to send when the animation is complete.")]
        public FsmEvent finishEvent;

        /// <summary>
        /// Kept from a previous entry if the target object is missing this time. Only a null result
        /// ends the action early.
        /// </summary>
        private Image image;
        private float startTime;
        private float startFillAmount;

        public override void Reset()
        {
            gameObject = null;
            targetValue = 1.0f;
            durationTime = 1.0f;
            minValue = 0.0f;
            maxValue = 1.0f;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                image = go.GetComponent<Image>();
            }

            if (image == null)
            {
                Finish();
                return;
            }

            // Progress is measured from this moment in scaled game time, so pausing time scale
            // pauses the animation.
            startTime = Time.time;
            startFillAmount = image.fillAmount;

            // Clamp target value between the min and max values
            targetValue.Value = Mathf.Clamp(targetValue.Value, minValue.Value, maxValue.Value);
        }

        public override void OnUpdate()
        {
            if (image == null)
            {
                Finish();
                return;
            }

            // Calculate elapsed time
            float elapsedTime = Time.time - startTime;
            // Computed fresh from Time.time each frame rather than by adding frame times.
            float progress = Mathf.Clamp01(elapsedTime / durationTime.Value);

            // Use Lerp to interpolate between start and target fill amount
            float newFillAmount = Mathf.Lerp(startFillAmount, targetValue.Value, progress);
            image.fillAmount = newFillAmount;

            // Check if animation is complete
            if (progress >= 1.0f)
            {
                // Sent on the frame progress reaches 1, after the exact target fill has been set.
                Fsm.Event(finishEvent);
                Finish();
            }
        }
    }
}
