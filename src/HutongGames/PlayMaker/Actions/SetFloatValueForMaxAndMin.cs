/*
 * Maps a float, clamped to the range 0 to 1, onto the span between a min value and a max value,
 * and stores the result. This runs once on entering the state, or every frame when everyFrame is
 * set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Converts a float value to another float value based on specified max and min values.")]
    public class SetFloatValueForMaxAndMin : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The float value to convert.")]
        public FsmFloat floatValue;

        [RequiredField]
        [Tooltip("The float value to set when the floatValue is 1.")]
        public FsmFloat maxValue;

        [RequiredField]
        [Tooltip("The float value to set when the floatValue is 0.")]
        public FsmFloat minValue;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result in a float variable.")]
        public FsmFloat result;

        /// <summary>
        /// When true, the action stays active and OnUpdate recomputes the result each frame.
        /// </summary>
        public bool everyFrame;

        public override void Reset()
        {
            floatValue = null;
            maxValue = null;
            minValue = null;
            result = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoConvertValue();
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoConvertValue();
        }

        /// <summary>
        /// With min 10 and max 20, an input of 0.25 gives 12.5. Inputs of -1 or 3 are clamped to 0
        /// or 1 and give 10 or 20. When min is larger than max the mapping runs downward, so min
        /// 20, max 10 and an input of 0.25 give 17.5.
        /// </summary>
        private void DoConvertValue()
        {
            // Any unset field logs an error and finishes the action, even when it was set to run
            // every frame.
            if (floatValue == null || maxValue == null || minValue == null || result == null)
            {
                LogError("Variable not set.");
                Finish();
                return;
            }

            // Ensure the floatValue is clamped between 0 and 1
            float t = Mathf.Clamp(floatValue.Value, 0f, 1f);

            // Convert floatValue to result based on maxValue and minValue
            result.Value = Mathf.Lerp(minValue.Value, maxValue.Value, t);
        }
    }
}
