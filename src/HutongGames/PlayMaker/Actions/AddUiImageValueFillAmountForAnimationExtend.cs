/*
 * Animates an Image's fill amount by amount over duration. When the sum would reach maxValue, the
 * move is split into two legs: a fill up to maxValue, then a restart from minValue that animates
 * the leftover. countValue is an outside counter raised once per wrap, and when it reaches
 * countStop the action stops without sending finishEvent. OnEnter works out the first leg and the
 * leftover. OnUpdate advances the interpolation and switches to the second leg, using isResetting
 * to tell the two legs apart.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Fills toward maxValue. If amount would reach or pass it, the bar counts a wrap in countValue,
    /// restarts at minValue and animates the leftover amount.
    /// </summary>
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Smoothly increases the Fill Amount of a specified UI Image by a specified value over a specified time. If the specified increase exceeds the max value, it resets to the min value and continues the animation.")]
    public class AddUiImageValueFillAmountForAnimationExtend : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image to animate.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The amount to increase the Fill Amount by.")]
        public FsmFloat amount;

        [Tooltip("The time over which to animate the increase.")]
        public FsmFloat duration;

        [Tooltip("The minimum value of the Fill Amount.")]
        public FsmFloat minValue;

        [Tooltip("The maximum value of the Fill Amount.")]
        public FsmFloat maxValue;

        [Tooltip("Variable to count the number of times the Fill Amount reaches the maximum value.")]
        public FsmInt countValue;

        [Tooltip("The number of times to reach the maximum value before stopping the animation.")]
        public FsmInt countStop;

        [Tooltip("Event to send when the animation is complete.")]
        public FsmEvent finishEvent;

        private Image uiImage;
        private float startFillAmount;
        private float targetFillAmount;
        private float elapsedTime;
        /// <summary>
        /// Starts as amount, and becomes the leftover past maxValue when the first leg is capped
        /// there.
        /// </summary>
        private float totalAmountToAdd;
        /// <summary>
        /// False during the first leg and true during the leg that restarts from minValue.
        /// </summary>
        private bool isResetting;

        public override void Reset()
        {
            gameObject = null;
            amount = 0f;
            duration = 1f;
            minValue = 0f;
            maxValue = 1f;
            countValue = 0;
            countStop = 0;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            // With the defaults of 0 for both countValue and countStop this is already true, so
            // the action ends immediately.
            if (countValue.Value >= countStop.Value)
            {
                Finish();
                return;
            }

            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            uiImage = go.GetComponent<Image>();
            if (uiImage == null)
            {
                Finish();
                return;
            }

            startFillAmount = uiImage.fillAmount;
            totalAmountToAdd = amount.Value; // Initialize total amount to add
            targetFillAmount = Mathf.Clamp01(startFillAmount + totalAmountToAdd);
            elapsedTime = 0f;
            isResetting = false;

            // Adjust target amount if reaching or exceeding max value
            if (startFillAmount + totalAmountToAdd >= maxValue.Value)
            {
                // For example, a start of 0.6 and an amount of 0.7 with maxValue 1 sum to 1.3. The
                // first leg then goes from 0.6 to 1, and 0.3 is kept for the second leg.
                float remainderToAdd = (startFillAmount + totalAmountToAdd) - maxValue.Value;
                totalAmountToAdd = remainderToAdd;
                targetFillAmount = maxValue.Value;
            }
        }

        public override void OnUpdate()
        {
            // Checked every frame, so an outside change to countValue can end the animation
            // partway through a leg.
            if (countValue.Value >= countStop.Value)
            {
                Finish();
                return;
            }

            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / duration.Value);

            uiImage.fillAmount = Mathf.Lerp(startFillAmount, targetFillAmount, t);

            if (t >= 1f && !isResetting)
            {
                // A first leg counts as a wrap only if it ended at or above maxValue. Otherwise
                // the animation is complete.
                if (uiImage.fillAmount >= maxValue.Value)
                {
                    countValue.Value += 1;
                    // Reaching countStop ends the action here without sending finishEvent.
                    if (countValue.Value >= countStop.Value)
                    {
                        Finish();
                        return;
                    }

                    // Start resetting to the min value and continue the animation
                    startFillAmount = minValue.Value;
                    // Continuing the example with minValue 0, the second leg goes from 0 to 0.3
                    // over another full duration.
                    targetFillAmount = Mathf.Clamp01(startFillAmount + totalAmountToAdd);
                    elapsedTime = 0f;
                    isResetting = true;
                }
                else
                {
                    Fsm.Event(finishEvent);
                    Finish();
                }
            }
            else if (t >= 1f && isResetting)
            {
                // The second leg ends with finishEvent and does not count another wrap.
                Fsm.Event(finishEvent);
                Finish();
            }
        }
    }
}
