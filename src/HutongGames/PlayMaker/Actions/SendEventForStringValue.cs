/*
 * Compares a string variable against a list of candidate strings and sends the event at the same
 * index as the first match. The check runs once, on entry. stringValues and sendEvents pair up by
 * index.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Send events based on the received string value.")]
    public class SendEventForStringValue : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The string variable to check.")]
        public FsmString stringVariable;

        [CompoundArray("String Events", "String Value", "Send Event")]
        [Tooltip("The string value to check for.")]
        public FsmString[] stringValues;

        [Tooltip("The event to send if the string matches.")]
        public FsmEvent[] sendEvents;

        public override void Reset()
        {
            stringVariable = null;
            stringValues = new FsmString[1];
            sendEvents = new FsmEvent[1];
        }

        public override void OnEnter()
        {
            // If any of the three fields is unset, the action ends at once with no event.
            if (stringVariable == null || stringValues == null || sendEvents == null)
            {
                Finish();
                return;
            }

            for (int i = 0; i < stringValues.Length; i++)
            {
                // String == is an exact, case-sensitive comparison, and the first match wins. With
                // values "a", "b", "a" and a variable holding "a", sendEvents[0] is sent.
                if (stringVariable.Value == stringValues[i].Value)
                {
                    Fsm.Event(sendEvents[i]);
                    Finish();
                    return;
                }
            }
        }
    }
}
