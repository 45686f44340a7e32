/*
 * Stores a bool under a name in an AddScritableObjectForEventBoolValue asset and finishes in the
 * frame it is entered. GetEventBoolFromScriptableObjectAndSendEvent reads these values back
 * through GetEventBool.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Set event bool value to AddScritableObjectForEventBoolValue.")]
    public class SetEventBoolToScriptableObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScriptableObject")]
        public AddScritableObjectForEventBoolValue targetScriptableObject;

        [RequiredField]
        [Tooltip("Event name to set")]
        public FsmString eventName;

        [RequiredField]
        [Tooltip("Bool value to set")]
        public FsmBool setValue;

        public override void Reset()
        {
            targetScriptableObject = null;
            eventName = "";
            setValue = false;
        }

        public override void OnEnter()
        {
            // If the asset is missing or the name is empty, nothing is written and no event is
            // sent.
            if (targetScriptableObject == null || string.IsNullOrEmpty(eventName.Value))
            {
                Finish();
                return;
            }

            // setValue is read only at entry, so a later change to the variable is stored only
            // after the state is entered again.
            targetScriptableObject.SetEventBool(eventName.Value, setValue.Value);

            Finish();
        }
    }
}
