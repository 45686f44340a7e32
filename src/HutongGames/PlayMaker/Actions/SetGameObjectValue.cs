/*
 * Assigns a GameObject variable either the FSM's owner or the object held in newValue, chosen by a
 * flag, and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Sets the value of a GameObject variable.")]
    public class SetGameObjectValue : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The GameObject variable to set.")]
        public FsmGameObject gameObjectVariable;

        /// <summary>
        /// This is a plain bool, not an FsmBool, so the choice is fixed in the action settings and
        /// cannot come from an FSM variable.
        /// </summary>
        [Tooltip("Use the owner object of this FSM.")]
        public bool useOwner;

        [Tooltip("The GameObject to set as the value.")]
        public FsmGameObject newValue;

        public override void Reset()
        {
            gameObjectVariable = null;
            useOwner = false;
            newValue = null;
        }

        public override void OnEnter()
        {
            // When useOwner is true, newValue is ignored; when it is false, a null newValue clears
            // the variable.
            GameObject target = useOwner ? Owner : newValue.Value;
            gameObjectVariable.Value = target;
            Finish();
        }
    }
}
