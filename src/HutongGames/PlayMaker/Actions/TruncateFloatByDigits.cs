/*
 * Cuts a float down to a set number of decimal places by scaling it, flooring it and scaling it
 * back, then writes the result to a variable. It runs once on entry, or each frame when everyFrame
 * is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Truncates a float value to a specified number of decimal digits (rounding down). Example: 0.6231 with digits=2 becomes 0.62.")]
    public class TruncateFloatByDigits : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The float value to truncate.")]
        public FsmFloat inputFloat;

        [RequiredField]
        [Tooltip("Number of decimal digits to keep (truncate beyond this point).")]
        public FsmInt digits;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The result after truncation.")]
        public FsmFloat resultFloat;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            inputFloat = null;
            digits = 2;
            resultFloat = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoTruncate();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate()
        {
            DoTruncate();
        }

        private void DoTruncate()
        {
            // Without an input or a result variable, nothing is written.
            if (inputFloat == null || resultFloat == null) return;

            float value = inputFloat.Value;
            // A negative digit count is treated as 0, which gives a whole number.
            int digitCount = Mathf.Max(0, digits.Value);
            float factor = Mathf.Pow(10f, digitCount);
            // Example: 0.6231 with 2 digits scales to 62.31, floors to 62 and becomes 0.62. Floor
            // rounds toward negative infinity, so -0.6231 becomes -0.63, not -0.62.
            float truncated = Mathf.Floor(value * factor) / factor;

            resultFloat.Value = truncated;
        }
    }
}
