/*
 * Compares an int against a list of candidate values and sends this FSM the event paired by
 * position with the first match. It runs once on entry and finishes. With everyFrame, it instead
 * repeats the comparison every frame, so a changed variable can trigger a different event while
 * the state stays active.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Compares an int value to a list of target values and sends corresponding events if matches are found.")]
    public class SendEventForCompareIntvalue : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The int variable to be checked.")]
        public FsmInt intVariable;

        [RequiredField]
        [Tooltip("The list of int values to compare against.")]
        public FsmInt[] compareInts;

        [Tooltip("The list of events to send when the corresponding int value is matched.")]
        public FsmEvent[] events;

        [Tooltip("Should the action be repeated every frame?")]
        public bool everyFrame;

        public override void Reset()
        {
            intVariable = null;
            // Empty arrays by default, so an unconfigured action matches nothing and sends
            // nothing.
            compareInts = new FsmInt[0];
            events = new FsmEvent[0];
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CompareIntValues();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                CompareIntValues();
            }
        }

        private void CompareIntValues()
        {
            // Entries are checked in list order. A later entry with the same value as an earlier
            // one never fires, and no match, or a match with no paired event, sends nothing.
            for (int i = 0; i < compareInts.Length; i++)
            {
                // Example: value 3 against [1, 3, 3] stops at index 1 and sends events[1].
                if (intVariable.Value == compareInts[i].Value)
                {
                    if (i < events.Length)
                        Fsm.Event(events[i]);
                    return; // 最初に一致したイベントのみ送信
                }
            }
        }
    }
}
