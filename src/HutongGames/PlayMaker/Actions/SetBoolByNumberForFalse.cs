/*
 * Uses an integer to pick one Bool from an array and sets it to false, once on entering the state.
 * A missing number or an empty array only logs a warning.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Variable)]
    [Tooltip("Set a boolean variable to false based on an input integer.")]
    public class SetBoolByNumberForFalse : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The integer variable.")]
        public FsmInt number;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The boolean variables.")]
        public FsmBool[] boolVariables;

        public override void Reset()
        {
            number = null;
            boolVariables = null;
        }

        public override void OnEnter()
        {
            if (number == null || boolVariables == null || boolVariables.Length == 0)
            {
                LogWarning("Missing number or bool variables.");
                Finish();
                return;
            }

            // Clamped, not rejected. With 3 Bools, -1 clears index 0 and 7 clears index 2.
            int targetIndex = UnityEngine.Mathf.Clamp(number.Value, 0, boolVariables.Length - 1);
            boolVariables[targetIndex].Value = false;
            Finish();
        }
    }
}
