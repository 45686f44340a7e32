/*
 * Copies strings[index] into storeString, but only when index falls within stringCount and the
 * array length equals stringCount. This can run once in OnEnter or every frame when everyFrame is
 * set. A failed check logs an error and leaves storeString unchanged.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.String)]
    [Tooltip("Sets a string variable based on a specified int index from a list of strings.")]
    public class SetStringValueForMultiString : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The int index to select the string.")]
        public FsmInt index;

        /// <summary>
        /// This is a declared count that must match the array's real length; it is checked on every
        /// run.
        /// </summary>
        [RequiredField]
        [Tooltip("The number of strings to specify.")]
        public FsmInt stringCount;

        [RequiredField]
        [ArrayEditor(VariableType.String)]
        [Tooltip("The list of strings to choose from.")]
        public FsmString[] strings;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The variable to store the selected string.")]
        public FsmString storeString;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            index = null;
            stringCount = 0;
            strings = null;
            storeString = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoSetStringValue();

            if (!everyFrame)
            {
                Finish();
            }
        }

        /// <summary>
        /// This runs only when everyFrame kept the action alive, so a bad setup logs its error
        /// every frame.
        /// </summary>
        public override void OnUpdate()
        {
            DoSetStringValue();
        }

        private void DoSetStringValue()
        {
            // Example: with stringCount 3, indexes 0 to 2 pass and 3 or -1 are rejected.
            if (index.Value < 0 || index.Value >= stringCount.Value)
            {
                LogError("Index out of range.");
                return;
            }

            // Together with the index check, this guarantees 0 <= index < strings.Length before
            // the array is read. For example, stringCount 3 with only 2 strings is caught here and
            // is never indexed.
            if (strings.Length != stringCount.Value)
            {
                LogError("String count does not match the number of strings provided.");
                return;
            }

            storeString.Value = strings[index.Value].Value;
        }
    }
}
