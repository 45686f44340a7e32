/*
 * Copies bool values onto UI Toggles, pairing each bool with the toggle at the same index. It runs
 * once on entry, then finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sets the state of UI Toggles based on the values of specified Bool variables.")]
    public class SetUiToggleTrueOrFalse : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Number of Bool variables to check.")]
        public FsmInt boolCount;

        [Tooltip("Array of Bool variables.")]
        public FsmBool[] boolVariables;

        /// <summary>
        /// Direct component references set in the inspector, not FSM variables.
        /// </summary>
        [Tooltip("Array of UI Toggles to set based on the Bool variables.")]
        public Toggle[] uiToggles;

        public override void Reset()
        {
            boolCount = 1;
            boolVariables = new FsmBool[1];
            uiToggles = new Toggle[1];
        }

        public override void OnEnter()
        {
            SetToggles();
            Finish();
        }

        private void SetToggles()
        {
            for (int i = 0; i < boolCount.Value; i++)
            {
                // For example, boolCount 3 with two bools and three toggles sets only indices 0
                // and 1. Extra count is ignored.
                if (i < boolVariables.Length && i < uiToggles.Length)
                {
                    // Setting isOn to a different value makes the Toggle raise its onValueChanged
                    // listeners.
                    uiToggles[i].isOn = boolVariables[i].Value;
                }
            }
        }
    }
}
