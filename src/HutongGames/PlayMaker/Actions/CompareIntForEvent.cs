/*
 * Checks an int variable first against a list of exact values, each paired with its own event, and
 * then against compareTo for less or greater. At most one event is sent, and the action finishes
 * in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Sends an event based on the comparison of two Integers.")]
    public class CompareIntForEvent : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Int variable to compare.")]
        public FsmInt intVariable;

        [RequiredField]
        [Tooltip("The value to compare the Int variable with.")]
        public FsmInt compareTo;

        /// <summary>
        /// In the editor, compareToValues and sendEvents form one compound array, so entry i of one
        /// is paired with entry i of the other.
        /// </summary>
        [CompoundArray("Events", "Int Value", "Event")]
        [Tooltip("Int values and the corresponding events to send if the intVariable is equal to the value.")]
        public FsmInt[] compareToValues;
        public FsmEvent[] sendEvents;

        [Tooltip("Event to send if the intVariable is less than the compareTo value.")]
        public FsmEvent lessThan;

        [Tooltip("Event to send if the intVariable is greater than the compareTo value.")]
        public FsmEvent greaterThan;

        public override void Reset()
        {
            intVariable = null;
            compareTo = null;
            compareToValues = new FsmInt[0];
            sendEvents = new FsmEvent[0];
            lessThan = null;
            greaterThan = null;
        }

        public override void OnEnter()
        {
            if (intVariable == null || compareTo == null)
            {
                Finish();
                return;
            }

            int currentValue = intVariable.Value;

            // Check each compareToValues and send corresponding events
            for (int i = 0; i < compareToValues.Length; i++)
            {
                // The first matching entry wins and ends the action, so a duplicate value later in
                // the list is never reached.
                if (currentValue == compareToValues[i].Value)
                {
                    Fsm.Event(sendEvents[i]);
                    Finish();
                    return;
                }
            }

            // If no match found, check less than or greater than
            if (currentValue < compareTo.Value)
            {
                Fsm.Event(lessThan);
            }
            else if (currentValue > compareTo.Value)
            {
                Fsm.Event(greaterThan);
            }

            Finish();
        }
    }
}
