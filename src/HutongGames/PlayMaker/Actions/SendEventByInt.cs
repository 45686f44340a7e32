/*
 * Sends the event whose paired condition equals intValue, checking once on entry and then
 * finishing. intConditions and events pair up by index.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.StateMachine)]
    [Tooltip("Send an event based on the specified integer value.")]
    public class SendEventByInt : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The integer value to check.")]
        public FsmInt intValue;
        
        [Tooltip("Conditions for sending events. Specify the integer value that will trigger each event.")]
        public FsmInt[] intConditions;
        
        [Tooltip("The list of events to send.")]
        public FsmEvent[] events;

        public override void Reset()
        {
            intValue = null;
            intConditions = null;
            events = null;
        }

        public override void OnEnter()
        {
            for (int i = 0; i < intConditions.Length; i++)
            {
                // The first equal condition wins. A match at an index with no paired event is
                // skipped, and since every later index is higher, no event is sent at all in that
                // case.
                if (intValue.Value == intConditions[i].Value && i < events.Length)
                {
                    Fsm.Event(events[i]);
                    break;
                }
            }

            Finish();
        }
    }
}
