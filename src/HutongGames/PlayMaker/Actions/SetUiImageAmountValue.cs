/*
 * Fills a UI Image while the left mouse button is held. Each time the held time adds up to one
 * interval, it adds increaseAmount × interval to a running value and sets fillAmount to value
 * divided by maxValue. Reaching maxValue sends maxValueReachedEvent. Releasing the button first
 * sends mouseButtonUpEvent. Both end the action.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Increases the value of a UI Image filled amount over time while the left mouse button is held down.")]
    public class SetUiImageAmountValue : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image component to modify.")]
        public FsmOwnerDefault image;

        [RequiredField]
        [Tooltip("The amount to increase per second.")]
        public FsmFloat increaseAmount;

        [RequiredField]
        [Tooltip("The maximum value the UI Image can reach.")]
        public FsmFloat maxValue;

        [RequiredField]
        [Tooltip("The time interval in seconds between each increase.")]
        public FsmFloat interval;

        [Tooltip("Event to send when the UI Image reaches the maximum value.")]
        public FsmEvent maxValueReachedEvent;

        [Tooltip("Event to send when the left mouse button is released.")]
        public FsmEvent mouseButtonUpEvent;

        /// <summary>
        /// Found in OnEnter. OnUpdate relies on it being non-null, because a missing Image finishes
        /// the action before any update.
        /// </summary>
        private Image imageComponent;
        /// <summary>
        /// The running total in the same units as maxValue, not the 0–1 fill.
        /// </summary>
        private float currentValue;
        /// <summary>
        /// Held time since the last step, in seconds.
        /// </summary>
        private float timer;

        public override void Reset()
        {
            image = null;
            increaseAmount = 1.0f;
            maxValue = 100.0f;
            interval = 0.1f;
            maxValueReachedEvent = null;
            mouseButtonUpEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(image);
            imageComponent = null;
            if (go != null)
            {
                imageComponent = go.GetComponent<Image>();
            }

            if (imageComponent == null)
            {
                LogError("Missing UI Image component.");
                Finish();
                return;
            }

            // Each entry starts from zero rather than from the Image's current fill. The first
            // step overwrites whatever fill was showing.
            currentValue = 0;
            timer = 0;
        }

        public override void OnUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                timer += Time.deltaTime;
                // Only one step happens per frame. Setting the timer back to 0 drops any time past
                // the interval, so slow frames do not catch up.
                if (timer >= interval.Value)
                {
                    timer = 0;
                    // With the defaults (1 per second, interval 0.1, max 100), each step adds 0.1
                    // and raises fill by 0.001, so a full bar takes 1000 steps, about 100 seconds
                    // of holding.
                    currentValue += increaseAmount.Value * interval.Value;
                    imageComponent.fillAmount = currentValue / maxValue.Value;

                    // The value can overshoot maxValue by up to one step. The check uses >=, so it
                    // still fires.
                    if (currentValue >= maxValue.Value)
                    {
                        Fsm.Event(maxValueReachedEvent);
                        Finish();
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Fsm.Event(mouseButtonUpEvent);
                Finish();
            }
        }
    }
}
