/*
 * Counts down from a start time built from minutes and seconds. OnEnter computes the total and
 * arms the timer. Each OnUpdate subtracts the frame time and writes the remainder as MM:SS into
 * timeString. On the first frame that starts with no time left, it writes "00:00", sends
 * timerFinishedEvent and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Device)]
    [Tooltip("Counts down a timer with specified minutes and seconds. Sends an event when the timer reaches zero.")]
    public class SetTimer : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The minutes to start the timer with.")]
        public FsmInt minutes;

        [RequiredField]
        [Tooltip("The seconds to start the timer with.")]
        public FsmInt seconds;

        [UIHint(UIHint.Variable)]
        [Tooltip("String variable to store the formatted time (MM:SS).")]
        public FsmString timeString;

        [Tooltip("Event to send when the timer reaches zero.")]
        public FsmEvent timerFinishedEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Seconds left. Set from the inputs in OnEnter and lowered by frame time in OnUpdate.
        /// </summary>
        private float timeRemaining;
        /// <summary>
        /// Cleared once the finish branch runs, so a later OnUpdate in the same frame sequence does
        /// nothing.
        /// </summary>
        private bool isRunning;

        public override void Reset()
        {
            minutes = 0;
            seconds = 0;
            timeString = null;
            timerFinishedEvent = null;
            // True by default because the countdown only advances in OnUpdate. With false, the
            // action finishes on entry and never ticks.
            everyFrame = true;
            timeRemaining = 0;
            isRunning = false;
        }

        public override void OnEnter()
        {
            // For example, 2 minutes and 30 seconds give 150 seconds.
            timeRemaining = (minutes.Value * 60.0f) + seconds.Value;
            isRunning = true;
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (!isRunning) return;

            if (timeRemaining > 0)
            {
                timeRemaining -= Time.deltaTime;
                // At 125.4 seconds left, min is 2 and sec is FloorToInt(5.4) = 5, so the string
                // reads "02:05".
                int min = Mathf.FloorToInt(timeRemaining / 60);
                int sec = Mathf.FloorToInt(timeRemaining % 60);
                timeString.Value = string.Format("{0:00}:{1:00}", min, sec);
            }
            else
            {
                // Reached on the frame after the remainder drops to or below zero. The value is
                // forced to exactly zero before the final text and event.
                timeRemaining = 0;
                timeString.Value = "00:00";
                isRunning = false;
                Fsm.Event(timerFinishedEvent);
                Finish();
            }
        }
    }
}
