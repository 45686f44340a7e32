/*
 * Picks one string from a list by index and stores it in resultString, once on entry. An index
 * outside the list logs an error and leaves the result unchanged. The action finishes either way.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.String)]
    [Tooltip("Stores a specified String based on an integer index.")]
    public class StoreStringsByIndex : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The integer index to specify which String to store.")]
        public FsmInt index;

        [RequiredField]
        [Tooltip("The array of Strings to choose from.")]
        public FsmString[] stringArray;

        [UIHint(UIHint.Variable)]
        [Tooltip("The resulting stored String.")]
        public FsmString resultString;

        public override void Reset()
        {
            index = null;
            // Starts empty, so any index reports out of range until strings are added.
            stringArray = new FsmString[0];
            resultString = null;
        }

        public override void OnEnter()
        {
            DoStoreString();
            Finish();
        }

        private void DoStoreString()
        {
            // With three strings, only indices 0–2 are accepted. An index of 3 or −1 logs the
            // error.
            if (index.Value < 0 || index.Value >= stringArray.Length)
            {
                LogError("Index is out of range.");
                return;
            }

            resultString.Value = stringArray[index.Value].Value;
        }
    }
}
