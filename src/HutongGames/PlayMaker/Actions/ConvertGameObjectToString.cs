/*
 * Writes the name of the GameObject held in one variable into a string variable, then finishes in
 * the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Convert)]
    [Tooltip("Converts a GameObject variable to a String variable.")]
    public class ConvertGameObjectToString : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The GameObject variable to convert.")]
        public FsmGameObject gameObjectVariable;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result in a String variable.")]
        public FsmString stringVariable;

        public override void Reset()
        {
            gameObjectVariable = null;
            stringVariable = null;
        }

        public override void OnEnter()
        {
            // If either variable is unset, the string keeps its old value. Only the object's name
            // is copied, so two objects that share a name give the same string.
            if (gameObjectVariable != null && stringVariable != null)
            {
                // A variable that holds no object gives an empty string.
                stringVariable.Value = gameObjectVariable.Value != null ? gameObjectVariable.Value.name : "";
            }

            Finish();
        }
    }
}
