/*
 * Reads the bool stored under a name in an AddScritableObjectForEventBoolValue asset and sends one
 * of two FSM events based on it. The action finishes in the same frame it is entered.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Get event bool from AddScritableObjectForEventBoolValue and send event based on the bool value.")]
    public class GetEventBoolFromScriptableObjectAndSendEvent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScriptableObject")]
        public AddScritableObjectForEventBoolValue targetScriptableObject;

        [RequiredField]
        [Tooltip("Event name to search")]
        public FsmString eventName;

        [Tooltip("Event sent when value is TRUE")]
        public FsmEvent trueEvent;

        [Tooltip("Event sent when value is FALSE")]
        public FsmEvent falseEvent;

        public override void Reset()
        {
            targetScriptableObject = null;
            eventName = "";
            trueEvent = null;
            falseEvent = null;
        }

        public override void OnEnter()
        {
            // If the asset is missing or the name is empty, no event is sent and the state simply
            // finishes.
            if (targetScriptableObject == null || string.IsNullOrEmpty(eventName.Value))
            {
                Finish();
                return;
            }

            // GetEventBool decides what a name the asset does not hold returns. Any false result
            // sends falseEvent.
            bool value = targetScriptableObject.GetEventBool(eventName.Value);

            if (value)
            {
                Fsm.Event(trueEvent);
            }
            else
            {
                Fsm.Event(falseEvent);
            }

            // Finish follows the event in the same OnEnter, so the action never waits for a later
            // frame.
            Finish();
        }
    }
}
