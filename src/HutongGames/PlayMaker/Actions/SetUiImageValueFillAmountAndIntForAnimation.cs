/*
 * Animates a UI Image's fill toward a target that may be larger than one full bar. The target is
 * split into whole multiples of maxValue and a remainder, and the number of whole cycles is
 * written into cycleCount. Each whole cycle sweeps the fill to maxValue over durationTime: the
 * first from the current fill, later ones from 0. A last sweep then runs from 0 to the remainder,
 * after which finishEvent is sent. If targetValue changes while running, the split is recomputed
 * and the sweep restarts from the current fill.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Smoothly animate the fill amount of a UI Image to a target value over a specified duration, with optional minimum and maximum constraints, and multiple cycles if target value exceeds the maximum.")]
    public class SetUiImageValueFillAmountAndIntForAnimation : FsmStateAction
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

        [Tooltip("Event to send when the animation is complete.")]
        public FsmEvent finishEvent;

        [Tooltip("The minimum value for the fill amount.")]
        public FsmFloat minValue;

        [Tooltip("The maximum value for the fill amount.")]
        public FsmFloat maxValue;

        [Tooltip("Variable to store the number of complete cycles the fill amount animation will perform.")]
        public FsmInt cycleCount;

        private Image image;
        private float startTime;
        private float startFillAmount;
        private float elapsedTime;
        /// <summary>
        /// Counts finished whole cycles. Compared against cycleCount.Value, so a value written into
        /// that variable from elsewhere changes how many full sweeps run.
        /// </summary>
        private int currentCycle;
        /// <summary>
        /// The remainder of target divided by maxValue. It is the end point of the last sweep.
        /// </summary>
        private float fractionalPart;

        /// <summary>
        /// The target seen last frame. It is compared every update to spot a change.
        /// </summary>
        private float previousTargetValue;

        public override void Reset()
        {
            gameObject = null;
            targetValue = 1.0f;
            durationTime = 1.0f;
            finishEvent = null;
            minValue = 0.0f;
            maxValue = 1.0f;
            cycleCount = null;
            previousTargetValue = 0.0f;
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

            startTime = Time.time;
            // The first sweep begins from whatever fill the Image already shows, so nothing jumps
            // on entry.
            startFillAmount = image.fillAmount;
            elapsedTime = 0.0f;

            CalculateCyclesAndFractionalPart();
            previousTargetValue = targetValue.Value;
        }

        public override void OnUpdate()
        {
            if (image == null)
            {
                Finish();
                return;
            }

            // Check if target value has changed
            if (Mathf.Abs(previousTargetValue - targetValue.Value) > Mathf.Epsilon) // Using Mathf.Epsilon for floating-point comparison
            {
                startTime = Time.time;
                // A restart keeps the fill as it is now, so a changed target continues smoothly
                // instead of snapping back.
                startFillAmount = image.fillAmount;
                elapsedTime = 0.0f;

                CalculateCyclesAndFractionalPart();
                previousTargetValue = targetValue.Value;
            }

            // Elapsed time is per sweep. It is set back to 0 at each cycle boundary, so every
            // sweep lasts durationTime.
            elapsedTime += Time.deltaTime;
            // For example, durationTime 2 with 0.5 seconds elapsed gives progress 0.25.
            float progress = Mathf.Clamp01(elapsedTime / durationTime.Value);

            // Calculate fill amount based on progress
            if (currentCycle < cycleCount.Value)
            {
                image.fillAmount = Mathf.Lerp(startFillAmount, maxValue.Value, progress);
            }
            else
            {
                image.fillAmount = Mathf.Lerp(startFillAmount, fractionalPart, progress);
            }

            // Check if animation is complete
            if (progress >= 1.0f)
            {
                if (currentCycle < cycleCount.Value)
                {
                    // Entering the next cycle. That sweep starts from an empty bar.
                    currentCycle++;
                    startTime = Time.time;
                    elapsedTime = 0.0f;
                    startFillAmount = 0.0f;
                }
                else
                {
                    // Sent only after the remainder sweep reaches progress 1, so with N whole
                    // cycles the animation takes N + 1 durations.
                    Fsm.Event(finishEvent);
                    Finish();
                }
            }
        }

        private void CalculateCyclesAndFractionalPart()
        {
            // Target 2.5 with maxValue 1 gives 2 whole cycles. Target 0.4 gives 0, so only the
            // remainder sweep runs.
            cycleCount.Value = Mathf.FloorToInt(targetValue.Value / maxValue.Value);
            // Float remainder: 2.5 % 1 is 0.5. An exact multiple such as 2.0 leaves 0, so the last
            // sweep stays at 0.
            fractionalPart = targetValue.Value % maxValue.Value;
            currentCycle = 0;
        }
    }
}
