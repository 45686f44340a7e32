/*
 * Types out a string one character at a time into ResultString, then sends finishEvent and
 * finishes. OnEnter clears the result and starts a coroutine. Each frame the coroutine adds frame
 * time and appends the next character once 1 / TypingSpeed seconds have built up. OnExit stops the
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Displays a string with a typewriter effect over time and sends an event when done.")]
    public class StringtypeWritterForTimeline : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The base string to display with the typewriter effect.")]
        public FsmString BaseString;

        [UIHint(UIHint.Variable)]
        [Tooltip("The string where the typewriter result will be stored.")]
        public FsmString ResultString;

        [RequiredField]
        [Tooltip("The typing speed (characters per second).")]
        public FsmFloat TypingSpeed;

        [Tooltip("Event to send when the typewriter effect is finished.")]
        public FsmEvent finishEvent;

        /// <summary>
        /// Position of the next character to type in baseText.
        /// </summary>
        private int currentIndex;
        private float timer;
        /// <summary>
        /// A copy of BaseString taken on entry, so changes to the variable while typing do not
        /// affect this run.
        /// </summary>
        private string baseText;
        /// <summary>
        /// The running coroutine handle, kept so OnExit can stop it.
        /// </summary>
        private Coroutine typing;

        public override void Reset()
        {
            BaseString = null;
            ResultString = null;
            TypingSpeed = 10.0f;
            finishEvent = null;
            currentIndex = 0;
            timer = 0;
        }

        public override void OnEnter()
        {
            baseText = BaseString.Value;
            // The result is cleared first, so each entry types from an empty string.
            ResultString.Value = "";
            currentIndex = 0;
            timer = 0f;

            typing = StartCoroutine(TypewriterEffect());
        }

        public override void OnExit()
        {
            // Leaving the state stops the typing, so no letter or event follows into another state.
            if (typing != null)
                StopCoroutine(typing);
        }

        private IEnumerator TypewriterEffect()
        {
            // An empty base string skips the loop. The coroutine runs up to its first yield inside
            // StartCoroutine, so the event and Finish then happen during OnEnter.
            while (currentIndex < baseText.Length)
            {
                timer += Time.deltaTime;
                // At speed 10, one character is typed every 0.1 seconds. Because the timer is set
                // back to 0, at most one character appears per frame. At 60 frames per second, a
                // speed of 100 therefore gives about 60 characters per second.
                if (timer >= (1.0f / TypingSpeed.Value))
                {
                    ResultString.Value += baseText[currentIndex];
                    currentIndex++;
                    timer = 0;
                }
                // Waits one frame before checking again.
                yield return null;
            }

            Fsm.Event(finishEvent);
            Finish();
        }
    }
}
