/*
 * Writes one public field of an OptionData asset, chosen by name at run time, from whichever of
 * three FSM inputs matches the field's type. The field is found by reflection on the OptionData
 * type. Int, float and bool fields take intValue, floatValue and boolValue, and the other two
 * inputs are ignored. An unknown name or an unsupported field type sends errorEvent. An empty name
 * or a missing asset finishes silently.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom/ScriptableObjects")]
    [Tooltip("Sets a value in OptionData ScriptableObject using a variable name specified by string.")]
    public class SetOptionScritableobjectData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The OptionData ScriptableObject to modify.")]
        public OptionData optionData;

        [RequiredField]
        [Tooltip("Name of the variable in OptionData to modify.")]
        public FsmString variableName;

        [Tooltip("Value to set if the field is an int.")]
        public FsmInt intValue;

        [Tooltip("Value to set if the field is a float.")]
        public FsmFloat floatValue;

        [Tooltip("Value to set if the field is a bool.")]
        public FsmBool boolValue;

        [Tooltip("Event sent if the variable name does not exist in OptionData.")]
        public FsmEvent errorEvent;

        public override void Reset()
        {
            optionData = null;
            variableName = "";
            intValue = 0;
            floatValue = 0f;
            boolValue = false;
            errorEvent = null;
        }

        public override void OnEnter()
        {
            if (optionData == null || string.IsNullOrEmpty(variableName.Value))
            {
                Finish();
                return;
            }

            // The lookup uses the declared OptionData type rather than the runtime type, so public
            // fields declared only in a subclass are not found.
            FieldInfo fieldInfo = typeof(OptionData).GetField(variableName.Value, BindingFlags.Public | BindingFlags.Instance);
            if (fieldInfo == null)
            {
                // Here the name was given but matches no public instance field, for example
                // because of a different letter case.
                if (errorEvent != null) Fsm.Event(errorEvent);
                Finish();
                return;
            }

            // Set value based on field type
            if (fieldInfo.FieldType == typeof(int))
            {
                // Example: if the named field is a float, only floatValue is written, and a value
                // of 5 in intValue is ignored.
                fieldInfo.SetValue(optionData, intValue.Value);
            }
            else if (fieldInfo.FieldType == typeof(float))
            {
                fieldInfo.SetValue(optionData, floatValue.Value);
            }
            else if (fieldInfo.FieldType == typeof(bool))
            {
                fieldInfo.SetValue(optionData, boolValue.Value);
            }
            else
            {
                // A field that exists but has another type, such as a string or an enum, is left
                // unchanged and reported through errorEvent.
                if (errorEvent != null) Fsm.Event(errorEvent);
            }

            Finish();
        }
    }
}
