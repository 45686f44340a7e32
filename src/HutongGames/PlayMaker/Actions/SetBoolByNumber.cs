/*
 * Uses an integer to pick one Bool from an array. If that Bool is already true it sends isTrue;
 * otherwise it sets it to true and sends isFalse. It then sends allTrueEvent when every Bool in
 * the array is true. All of this happens on entering the state, and the action then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Variable)]
    [Tooltip("Set a boolean variable to true based on an input integer. Send events based on the current value of the boolean variable.")]
    public class SetBoolByNumber : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The integer variable.")]
        public FsmInt number;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The boolean variables.")]
        public FsmBool[] boolVariables;

        [Tooltip("Event to send if the boolean variable is already true.")]
        public FsmEvent isTrue;

        [Tooltip("Event to send if the boolean variable is false.")]
        public FsmEvent isFalse;

        [Tooltip("Event to send if ALL boolean variables are True.")]
        public FsmEvent allTrueEvent;

        public override void Reset()
        {
            number = null;
            boolVariables = null;
            isTrue = null;
            isFalse = null;
            allTrueEvent = null;
        }

        public override void OnEnter()
        {
            if (number == null || boolVariables == null || boolVariables.Length == 0)
            {
                LogWarning("Missing number or bool variables.");
                Finish();
                return;
            }

            // Out-of-range numbers are clamped rather than rejected. With 4 Bools, -2 picks index
            // 0 and 9 picks index 3.
            int targetIndex = UnityEngine.Mathf.Clamp(number.Value, 0, boolVariables.Length - 1);

            if (boolVariables[targetIndex].Value)
            {
                Fsm.Event(isTrue);
            }
            else
            {
                // Set before the all-true scan below, so the Bool that was just turned on counts
                // toward that test.
                boolVariables[targetIndex].Value = true;
                Fsm.Event(isFalse);
            }

            // Check if all boolean variables are true
            bool allTrue = true;
            // Stops at the first false entry, so allTrue stays true only when every entry is true.
            for (int i = 0; i < boolVariables.Length; i++)
            {
                if (!boolVariables[i].Value)
                {
                    allTrue = false;
                    break;
                }
            }

            if (allTrue && allTrueEvent != null)
            {
                Fsm.Event(allTrueEvent);
            }

            Finish();
        }
    }
}
