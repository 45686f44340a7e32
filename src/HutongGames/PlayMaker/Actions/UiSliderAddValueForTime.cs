/*
 * Lowers a UI Slider by a fixed step each time a set interval of frame time has passed. When the
 * value reaches the slider's minimum, it clamps there, sends an event and finishes. Time is
 * gathered in elapsedTime, which restarts at zero on each entry and after each step.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UI")]
    [Tooltip("Gradually decreases the value of a specified UI Slider by a specified decrement value at specified time intervals. Sends an event if the value goes below the Slider's minimum value.")]
    public class UiSliderAddValueForTime : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("The UI Slider to affect.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The amount to decrease the value by.")]
        public FsmFloat decrementValue;

        [RequiredField]
        [Tooltip("The time interval at which to decrease the value.")]
        public FsmFloat timeInterval;

        [Tooltip("Event to send if the Slider's value goes below its minimum value.")]
        public FsmEvent belowMinValueEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private Slider slider;
        private float elapsedTime;

        public override void Reset()
        {
            gameObject = null;
            decrementValue = 0f;
            timeInterval = 1f;
            belowMinValueEvent = null;
            everyFrame = false;
            slider = null;
            elapsedTime = 0f;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                slider = go.GetComponent<Slider>();
            }

            if (slider == null)
            {
                Finish();
                return;
            }

            elapsedTime = 0f;

            // Without everyFrame, only one frame's deltaTime is counted, so a step happens on
            // entry only if timeInterval is no longer than that frame.
            if (!everyFrame)
            {
                DoDecreaseValue();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                DoDecreaseValue();
            }
        }

        private void DoDecreaseValue()
        {
            if (slider == null) return;

            elapsedTime += Time.deltaTime;

            // Any overshoot is lost when the timer resets. With an interval of 1 and frames of 0.4
            // s, steps come at 1.2 s, 2.4 s and so on.
            if (elapsedTime >= timeInterval.Value)
            {
                slider.value -= decrementValue.Value;
                elapsedTime = 0f;

                // Reaching minValue, not only passing it, sends the event and finishes. Starting
                // from 1 with a step of 0.5 and a minimum of 0, the second step gets there.
                if (slider.value <= slider.minValue)
                {
                    slider.value = slider.minValue;
                    Fsm.Event(belowMinValueEvent);
                    Finish();
                }
            }
        }
    }
}
