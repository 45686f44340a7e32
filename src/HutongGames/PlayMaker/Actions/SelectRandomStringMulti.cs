/*
 * Stores one string, picked uniformly at random, in storeResult and finishes in the frame the
 * state was entered. stringCount, not the array length, sets how many leading entries can be
 * picked.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.String)]
    [Tooltip("Randomly selects one string from a specified list of strings and stores it in a string variable.")]
    public class SelectRandomStringMulti : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The number of strings to input.")]
        public FsmInt stringCount;
        
        [RequiredField]
        [Tooltip("The list of strings to select from.")]
        [ArrayEditor(VariableType.String)]
        public FsmString[] strings;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The variable to store the randomly selected string.")]
        public FsmString storeResult;

        public override void Reset()
        {
            stringCount = 0;
            strings = new FsmString[0];
            storeResult = null;
        }

        public override void OnEnter()
        {
            // An empty array or a count of zero stores nothing, and storeResult keeps its previous
            // value.
            if (strings.Length == 0 || stringCount.Value == 0)
            {
                Finish();
                return;
            }

            // The int overload of Random.Range excludes its upper bound, so a count of 3 yields
            // index 0, 1 or 2.
            int randomIndex = UnityEngine.Random.Range(0, stringCount.Value);
            storeResult.Value = strings[randomIndex].Value;

            Finish();
        }
    }
}
