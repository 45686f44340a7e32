/*
 * Draws a whole number from 1 to 100 and optionally stores it. It sends the success event when the
 * number is at or under successBorderValue and the failure event otherwise, then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Rolls a dice from 1 to 100. If the result is less than or equal to the specified value, sends a success event; otherwise sends a failure event.")]
    public class DiceRoll : FsmStateAction
    {
        [RequiredField]
        [HasIntSlider(1, 100)]
        [Tooltip("If the dice roll result is less than or equal to this value, it is considered a success.")]
        public FsmInt successBorderValue;

        [UIHint(UIHint.Variable)]
        [Tooltip("Stores the rolled dice value (1-100).")]
        public FsmInt storeResult;

        [Tooltip("Event sent when the roll is successful.")]
        public FsmEvent successEvent;

        [Tooltip("Event sent when the roll fails.")]
        public FsmEvent failureEvent;

        public override void Reset()
        {
            successBorderValue = 50;
            storeResult = null;
            successEvent = null;
            failureEvent = null;
        }

        public override void OnEnter()
        {
            // Random.Range with int arguments excludes the upper bound, so passing 101 makes 100
            // the highest possible result.
            int rollValue = Random.Range(1, 101); // 1–100

            // Store result if assigned
            if (storeResult != null)
                storeResult.Value = rollValue;

            // Send event depending on success/fail
            if (rollValue <= successBorderValue.Value)
            {
                Fsm.Event(successEvent);
            }
            else
            {
                Fsm.Event(failureEvent);
            }

            Finish();
        }
    }
}
