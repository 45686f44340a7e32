/*
 * Copies a named bool field of an OptionData asset onto a UI Toggle's isOn and finishes in the
 * frame it is entered. Any failure along the way sends errorEvent through SendError and finishes
 * without changing the toggle. The failures are a missing asset, object or name, no Toggle on the
 * object, an unknown name, or a field that is not a bool.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom/ScriptableObjects")]
    [Tooltip("Reads a bool value from OptionData ScriptableObject and applies it to a UI Toggle.")]
    public class SetOptionScritableobjectDataForBoolandToggle : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The OptionData ScriptableObject to read from.")]
        public OptionData optionData;

        [RequiredField]
        [Tooltip("Name of the bool variable in OptionData.")]
        public FsmString variableName;

        [RequiredField]
        [CheckForComponent(typeof(Toggle))]
        [Tooltip("Target UI Toggle.")]
        public FsmGameObject targetToggle;

        [Tooltip("Event sent if variable name is invalid or not a bool.")]
        public FsmEvent errorEvent;

        private Toggle toggle;

        public override void Reset()
        {
            optionData = null;
            variableName = "";
            targetToggle = null;
            errorEvent = null;
        }

        public override void OnEnter()
        {
            // Here an empty name counts as an error and sends errorEvent, whereas
            // SetOptionScritableobjectData finishes silently in that case.
            if (optionData == null || targetToggle.Value == null || string.IsNullOrEmpty(variableName.Value))
            {
                SendError();
                Finish();
                return;
            }

            toggle = targetToggle.Value.GetComponent<Toggle>();
            if (toggle == null)
            {
                SendError();
                Finish();
                return;
            }

            // The lookup uses the declared OptionData type, as SetOptionScritableobjectData does,
            // so both actions see the same public fields.
            FieldInfo fieldInfo = typeof(OptionData).GetField(variableName.Value, BindingFlags.Public | BindingFlags.Instance);
            if (fieldInfo == null || fieldInfo.FieldType != typeof(bool))
            {
                SendError();
                Finish();
                return;
            }

            // Setting isOn raises the toggle's onValueChanged when the value actually changes, so
            // the toggle's listeners run.
            toggle.isOn = (bool)fieldInfo.GetValue(optionData);

            Finish();
        }

        /// <summary>
        /// Keeping the optional event in one place means every failure branch sends it the same
        /// way.
        /// </summary>
        private void SendError()
        {
            if (errorEvent != null) Fsm.Event(errorEvent);
        }
    }
}
