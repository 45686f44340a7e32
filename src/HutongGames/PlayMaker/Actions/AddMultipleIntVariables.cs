/*
 * Sums a list of int variables, writes the total into one result variable, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Add multiple Int variables and store the result in another Int variable.")]
    public class AddMultipleIntVariables : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Int variables to add.")]
        public FsmInt[] intVariables;

        [RequiredField]
        [Tooltip("The Int variable to store the result.")]
        public FsmInt storeResult;

        public override void Reset()
        {
            intVariables = null;
            storeResult = null;
        }

        public override void OnEnter()
        {
            DoAddIntVariables();
            Finish();
        }

        private void DoAddIntVariables()
        {
            // With no list or no result variable nothing is written. An empty list stores 0.
            if (intVariables == null || storeResult == null)
            {
                return;
            }

            int sum = 0;
            foreach (var intVariable in intVariables)
            {
                // Unset entries are skipped rather than counted. A total beyond int range wraps
                // around unless the project is compiled with overflow checking.
                if (intVariable != null)
                {
                    sum += intVariable.Value;
                }
            }

            storeResult.Value = sum;
        }
    }
}
