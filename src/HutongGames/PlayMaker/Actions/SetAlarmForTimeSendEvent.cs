/*
 * Counts a timer down from time, writing the remaining time into remainingTime each frame. When
 * the timer reaches zero it sends sendEvent and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Time)]
    [Tooltip("Set an alarm to send an event after a specified time.")]
    public class SetAlarmForTimeSendEvent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Time in seconds before sending the event.")]
        public FsmFloat time;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Variable to store the remaining time.")]
        public FsmFloat remainingTime;

        [RequiredField]
        [Tooltip("Event to send when the alarm triggers.")]
        public FsmEvent sendEvent;

        [Tooltip("Amount to decrease the timer by each frame.")]
        public FsmFloat decreaseAmount;

        private float timer;

        public override void Reset()
        {
            time = 1f;
            remainingTime = null;
            sendEvent = null;
            // By default the timer falls at one per real second.
            decreaseAmount = 1f;
        }

        public override void OnEnter()
        {
            // A zero or negative time sends the event at once on entry, without waiting a frame.
            if (time.Value <= 0f)
            {
                Fsm.Event(sendEvent);
                Finish();
                return;
            }

            timer = time.Value;
        }

        public override void OnUpdate()
        {
            // Unscaled time keeps the countdown running when Time.timeScale is zero. Example: time
            // 3 and decreaseAmount 2 fire after about 1.5 real seconds.
            timer -= decreaseAmount.Value * Time.unscaledDeltaTime;

            if (remainingTime != null)
            {
                // On the last frame the stored value can fall below zero, by up to one frame's
                // decrease.
                remainingTime.Value = timer;
            }

            if (timer <= 0f)
            {
                Fsm.Event(sendEvent);
                Finish();
            }
        }
    }
}
