/*
 * Rounds a float to a chosen number of decimal places and stores the result, once on entry. It
 * scales by a power of ten, rounds to the nearest whole number and scales back, and stores nothing
 * if any of the three variables is set to none.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Rounds a Float to a specified number of decimal places.")]
    public class RoundFloatToDecimalPlaces : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Float variable to round.")]
        public FsmFloat floatVariable;

        [RequiredField]
        [Tooltip("The number of decimal places to round to.")]
        public FsmInt decimalPlaces;

        [RequiredField]
        [Tooltip("The Float variable to store the rounded value.")]
        public FsmFloat storeResult;

        public override void Reset()
        {
            floatVariable = null;
            decimalPlaces = 0;
            storeResult = null;
        }

        public override void OnEnter()
        {
            DoRoundFloat();
            Finish();
        }

        private void DoRoundFloat()
        {
            if (floatVariable.IsNone || decimalPlaces.IsNone || storeResult.IsNone)
            {
                return;
            }

            float originalValue = floatVariable.Value;
            // The count is clamped to 0..15, so -2 acts as 0 and 20 acts as 15.
            int currentDecimalPlaces = Mathf.Clamp(decimalPlaces.Value, 0, 15);

            float factor = Mathf.Pow(10f, currentDecimalPlaces);
            // Example: 3.14159 with 2 places gives factor 100, and 314.159 rounds to 314, stored
            // as 3.14. Mathf.Round sends exact halves to the even number, so 0.125 at 2 places
            // gives 12.5, rounded to 12, which is 0.12.
            storeResult.Value = Mathf.Round(originalValue * factor) / factor;
        }
    }
}
