/*
 * Formats an int as a string with a comma before every third digit counted from the right and
 * stores the result. The work is skipped if either variable is unset.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Convert)]
    [Tooltip("Converts an int to a string and adds commas every 4 digits.")]
    public class SetIntCommaForString : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The int variable to convert.")]
        public FsmInt intVariable;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the resulting string.")]
        public FsmString storeResult;

        public override void Reset()
        {
            intVariable = null;
            storeResult = null;
        }

        public override void OnEnter()
        {
            if (intVariable == null || storeResult == null)
            {
                Finish();
                return;
            }

            int value = intVariable.Value;
            string result = "";

            // Convert to string and add commas
            string numberString = value.ToString();
            int length = numberString.Length;
            // Builds the result right to left, prepending one character per step, so the count of
            // characters taken from the end is length - i.
            for (int i = length - 1; i >= 0; i--)
            {
                result = numberString[i] + result;
                // The last test keeps a comma from following a minus sign. For "-123456" the
                // length is 7, and at i = 1 the count is 6 but numberString[0] is '-', so the
                // result is "-123,456" and not "-,123,456".
                if ((length - i) % 3 == 0 && i != 0 && !(i == 1 && numberString[0] == '-'))
                {
                    result = "," + result;
                }
            }

            storeResult.Value = result;
            Finish();
        }
    }
}
