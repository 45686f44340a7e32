/*
 * Watches an FSM int and sends increaseEvent when its value rises above the baseline taken on
 * state entry. The check runs once per frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Sends an event if the specified Int variable increases.")]
    public class IntIncreaseEvent : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Int variable to monitor.")]
        public FsmInt intVariable;

        [Tooltip("Event to send if the Int variable increases.")]
        public FsmEvent increaseEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// This is the baseline for comparison. It moves only when an increase is seen and never on
        /// a decrease.
        /// </summary>
        private int previousValue;

        public override void Reset()
        {
            intVariable = null;
            increaseEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            if (intVariable == null)
                return;

            previousValue = intVariable.Value;
        }

        public override void OnUpdate()
        {
            if (intVariable == null)
                return;

            // A drop does not lower the baseline, so only a value above the highest value seen
            // sends the event. For example, starting at 5, falling to 3 and then rising to 4 sends
            // nothing. Reaching 6 sends the event and makes 6 the new baseline.
            if (intVariable.Value > previousValue)
            {
                Fsm.Event(increaseEvent);
                previousValue = intVariable.Value;

                if (!everyFrame)
                {
                    // Without everyFrame the action finishes after sending the event once.
                    Finish();
                }
            }
        }
    }
    
}
