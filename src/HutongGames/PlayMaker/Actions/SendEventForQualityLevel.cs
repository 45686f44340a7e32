/*
 * Sends the event in the slot matching Unity's current quality level index, falling back to
 * outOfRangeEvent, and finishes on entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Convert)]
    [Tooltip("Send an event based on the current Unity Quality Level.")]
    public class SendEventForQualityLevel : FsmStateAction
    {
        [Tooltip("Events to send for each Quality Level index.\nIndex 0 = Lowest Quality\nIndex 1 = Next Quality Level, etc.")]
        public FsmEvent[] qualityLevelEvents;

        [Tooltip("Send this event if the current quality level index is out of range.")]
        public FsmEvent outOfRangeEvent;

        public override void Reset()
        {
            qualityLevelEvents = null;
            outOfRangeEvent = null;
        }

        public override void OnEnter()
        {
            SendEventByQualityLevel();
            Finish();
        }

        private void SendEventByQualityLevel()
        {
            int currentLevel = QualitySettings.GetQualityLevel();

            // A null array, a level past the end or an empty slot all fall through to
            // outOfRangeEvent. For example, with three events and level 4, that event is sent. If
            // it is also unset, nothing is sent.
            if (qualityLevelEvents != null &&
                currentLevel >= 0 &&
                currentLevel < qualityLevelEvents.Length &&
                qualityLevelEvents[currentLevel] != null)
            {
                Fsm.Event(qualityLevelEvents[currentLevel]);
            }
            else if (outOfRangeEvent != null)
            {
                Fsm.Event(outOfRangeEvent);
            }
        }
    }
}
