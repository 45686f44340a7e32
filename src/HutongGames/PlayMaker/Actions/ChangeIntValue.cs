/*
 * Watches an int FSM variable and sends onChangeEvent when its value differs from the last one
 * seen. OnEnter records the starting value as a baseline, and OnUpdate compares against it each
 * frame. Without everyFrame the action finishes on entry, so no change is reported.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Sends an event when the specified int value changes.")]
    public class ChangeIntValue : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The int variable to check.")]
        public FsmInt intVariable;

        [Tooltip("Event to send when the int value changes.")]
        public FsmEvent onChangeEvent;

        [Tooltip("Repeat every frame. Useful if you want to continuously check for changes.")]
        public bool everyFrame;

        private int previousValue;

        public override void OnEnter()
        {
            if (intVariable == null)
            {
                LogError("Invalid configuration. Please check the action properties.");
                return;
            }

            // The value at entry becomes the baseline, so a change made before the state was
            // entered is not reported.
            previousValue = intVariable.Value;

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (intVariable.Value != previousValue)
            {
                Fsm.Event(onChangeEvent);
                // The baseline moves to the new value, so one change sends one event rather than
                // one per frame. For example, 3 to 5 fires once, and 5 staying 5 stays quiet.
                previousValue = intVariable.Value;
            }

            if (!everyFrame)
            {
                Finish();
            }
        }
    }
}
