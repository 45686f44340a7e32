/*
 * Converts a UI Slider's position into a value on a separate display range and stores it.
 * slider.minValue maps to displayMinValue and slider.maxValue to displayMaxValue, along a straight
 * line. OnEnter looks up and caches the Slider, computes once, and finishes unless everyFrame is
 * set. With everyFrame, OnUpdate recomputes each frame so the stored value follows the slider. A
 * missing Slider logs a warning and finishes without storing anything.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Maps a UI Slider value (using the Slider's min/max) to a specified display Min/Max and stores the resulting float. Supports EveryFrame.")]
    public class SetFloatSliderValue : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("The UI Slider to read.")]
        public FsmOwnerDefault uiSlider;

        [Tooltip("The display minimum value (mapped result at slider.minValue).")]
        public FsmFloat displayMinValue;

        [Tooltip("The display maximum value (mapped result at slider.maxValue).")]
        public FsmFloat displayMaxValue;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The resulting mapped float value.")]
        public FsmFloat storeValue;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Cached in OnEnter so that per-frame updates skip the component lookup.
        /// </summary>
        private Slider slider;

        public override void Reset()
        {
            uiSlider = null;
            displayMinValue = 0f;
            displayMaxValue = 1f;
            storeValue = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(uiSlider);
            if (go != null)
            {
                slider = go.GetComponent<Slider>();
            }

            if (slider == null)
            {
                LogWarning("SetFloatSliderValue: Slider not found on specified GameObject.");
                Finish();
                return;
            }

            UpdateValue();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            UpdateValue();
        }

        private void UpdateValue()
        {
            if (slider == null)
                return;

            float sliderVal = slider.value;
            float sMin = slider.minValue;
            float sMax = slider.maxValue;

            float dMin = displayMinValue.Value;
            float dMax = displayMaxValue.Value;

            float sliderRange = sMax - sMin;
            // Approximately, rather than an exact comparison, also catches a min and max that are
            // nearly equal, which would otherwise give a huge or infinite quotient.
            if (Mathf.Approximately(sliderRange, 0f))
            {
                // Avoid division by zero: store display min by default
                storeValue.Value = dMin;
                return;
            }

            float normalized = (sliderVal - sMin) / sliderRange; // 0..1
            // Clamping pins any slider value outside its own min and max to the matching display
            // end.
            normalized = Mathf.Clamp01(normalized);

            // Example: a slider from 0 to 10 at 2.5 gives normalized 0.25, and a display range of
            // 100 to 200 then yields 100 + 0.25 × 100 = 125. A display max below the min simply
            // maps in reverse.
            float mapped = dMin + normalized * (dMax - dMin);
            storeValue.Value = mapped;
        }
    }
}
