/*
 * Animates a UI Slider's value from its value on entry to targetValue over duration seconds, then
 * sends finishEvent. OnEnter captures the start value and resets the timer. OnUpdate advances the
 * timer by scaled frame time and interpolates the value. When the duration has elapsed, it snaps
 * to the exact target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Animate a slider's value from its current value to a specified value over a specified duration and send an event when the target value is reached.")]
    public class SetSliderValueForAnimation : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("The GameObject with the Slider component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The value to animate the slider to.")]
        public FsmFloat targetValue;

        [RequiredField]
        [Tooltip("The duration of the animation in seconds.")]
        public FsmFloat duration;

        [Tooltip("Event to send when the target value is reached.")]
        public FsmEvent finishEvent;

        private Slider slider;
        /// <summary>
        /// Captured on entry, so the animation always starts from wherever the slider was.
        /// </summary>
        private float startValue;
        /// <summary>
        /// Accumulates Time.deltaTime, which is scaled game time; with Time.timeScale at 0 the
        /// timer stops and the slider holds still.
        /// </summary>
        private float timer;

        public override void Reset()
        {
            gameObject = null;
            targetValue = null;
            duration = 1.0f;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            slider = go.GetComponent<Slider>();
            if (slider == null)
            {
                Finish();
                return;
            }

            startValue = slider.value;
            timer = 0f;
        }

        public override void OnUpdate()
        {
            timer += Time.deltaTime;

            // Mathf.Lerp clamps its t to [0, 1], so overshooting frames cannot push past the
            // target. For example, going from 0 to 10 over 2 s, after 0.5 s the value is 2.5.
            slider.value = Mathf.Lerp(startValue, targetValue.Value, timer / duration.Value);

            if (timer >= duration.Value)
            {
                // Setting the target exactly removes any leftover gap from the last interpolated
                // frame before the event is sent.
                slider.value = targetValue.Value;
                Fsm.Event(finishEvent);
                Finish();
            }
        }
    }
}
