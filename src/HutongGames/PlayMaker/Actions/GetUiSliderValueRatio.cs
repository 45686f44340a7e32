/*
 * Turns a UI Slider's value into a percentage of its range and stores it in an FSM float, once or
 * every frame. OnEnter finds the Slider and caches it, and OnUpdate reuses that cached reference
 * instead of looking it up again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Gets the current value of a UI Slider as a ratio (0-100) and stores it in a float variable.")]
    public class GetUiSliderValueRatio : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the UI Slider component.")]
        [CheckForComponent(typeof(Slider))]
        public FsmOwnerDefault gameObject;

        [UIHint(UIHint.Variable)]
        [Tooltip("The float variable to store the slider value ratio (0-100).")]
        public FsmFloat storeValue;

        [Tooltip("Repeat every frame. Useful if the slider value is changing over time.")]
        public bool everyFrame;

        private Slider slider;

        public override void Reset()
        {
            gameObject = null;
            storeValue = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                slider = go.GetComponent<Slider>();
            }

            // Without a Slider the action ends without writing storeValue.
            if (slider == null)
            {
                Finish();
                return;
            }

            GetSliderValueRatio();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            GetSliderValueRatio();
        }

        private void GetSliderValueRatio()
        {
            // The result shows where the value sits between minValue and maxValue, scaled to
            // 0-100. For example, min 0, max 10 and value 2.5 give (2.5 - 0) / 10 * 100 = 25. With
            // min -1, max 1 and value 0 the result is 50.
            if (slider != null && storeValue != null)
            {
                float min = slider.minValue;
                float max = slider.maxValue;
                float ratio = (slider.value - min) / (max - min) * 100f;
                storeValue.Value = ratio;
            }
        }
    }
}
