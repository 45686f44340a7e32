/*
 * Animates a Slider's value from its current value to that value plus addValue, over duration
 * seconds, then sends finishEvent. OnEnter records the start and target, and OnUpdate interpolates
 * between them by elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UI")]
    [Tooltip("Smoothly increases the value of a specified UI Slider over a specified duration.")]
    public class AddUiSliderValueForAnimation : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("The UI Slider component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The value to be added to the UI Slider.")]
        public FsmFloat addValue;

        [Tooltip("The duration over which the value is added.")]
        public FsmFloat duration;

        [Tooltip("Event to send when the addition is complete.")]
        public FsmEvent finishEvent;

        private Slider slider;
        private float startValue;
        private float targetValue;
        private float elapsedTime;

        public override void Reset()
        {
            gameObject = null;
            addValue = 0f;
            duration = 1f;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // Cleared first so that a Slider found on an earlier entry is not reused when the
            // target is now missing.
            slider = null;
            if (go != null)
            {
                slider = go.GetComponent<Slider>();
            }

            if (slider != null)
            {
                startValue = slider.value;
                // The target itself is not clamped, but the Slider clamps each assigned value to
                // its range. With a range of 0 to 10, a start of 8 and an addValue of 5, the bar
                // reaches 10 after 40% of the duration and stays there.
                targetValue = startValue + addValue.Value;
                elapsedTime = 0f;
            }
            else
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // When no Slider was found, OnEnter has already called Finish, and this guard skips
            // any update.
            if (slider != null)
            {
                elapsedTime += Time.deltaTime;
                float t = Mathf.Clamp01(elapsedTime / duration.Value);
                slider.value = Mathf.Lerp(startValue, targetValue, t);

                if (t >= 1f)
                {
                    Fsm.Event(finishEvent);
                    Finish();
                }
            }
        }
    }
}
