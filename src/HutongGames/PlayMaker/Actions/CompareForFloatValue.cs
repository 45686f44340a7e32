/*
 * Compares a float variable with three target values and sends the event of the one it is strictly
 * closest to. This happens once on entry, or every frame when everyFrame is set. Distances are
 * absolute differences, and at most one event is sent per check.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Sends an Event when a Float variable approaches specified values.")]
    public class CompareForFloatValue : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Float variable to compare.")]
        public FsmFloat floatValue;

        [RequiredField]
        [Tooltip("The first value to compare against.")]
        public FsmFloat value1;

        [Tooltip("Event to send when the variable is closer to value1.")]
        public FsmEvent event1;

        [RequiredField]
        [Tooltip("The second value to compare against.")]
        public FsmFloat value2;

        [Tooltip("Event to send when the variable is closer to value2.")]
        public FsmEvent event2;

        [RequiredField]
        [Tooltip("The third value to compare against.")]
        public FsmFloat value3;

        [Tooltip("Event to send when the variable is closer to value3.")]
        public FsmEvent event3;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            floatValue = null;
            value1 = 0f;
            event1 = null;
            value2 = 0f;
            event2 = null;
            value3 = 0f;
            event3 = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoCompareFloat();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoCompareFloat();
        }

        private void DoCompareFloat()
        {
            // An unset variable skips the check. With everyFrame set, the action keeps running and
            // checks again on the next frame.
            if (floatValue == null)
            {
                return;
            }

            float currentValue = floatValue.Value;
            float diff1 = Mathf.Abs(currentValue - value1.Value);
            float diff2 = Mathf.Abs(currentValue - value2.Value);
            float diff3 = Mathf.Abs(currentValue - value3.Value);

            // Example: a value of 4 against 0, 5 and 10 gives differences of 4, 1 and 6, so event2
            // is sent. A tie for closest sends nothing. A null event drops its branch rather than
            // passing to the next-closest value, because every later branch also requires its
            // difference to be strictly the smallest.
            if (event1 != null && diff1 < diff2 && diff1 < diff3)
            {
                Fsm.Event(event1);
            }
            else if (event2 != null && diff2 < diff1 && diff2 < diff3)
            {
                Fsm.Event(event2);
            }
            else if (event3 != null && diff3 < diff1 && diff3 < diff2)
            {
                Fsm.Event(event3);
            }
        }
    }
}
