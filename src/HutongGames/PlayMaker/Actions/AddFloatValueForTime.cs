/*
 * Adds addValue to a float variable once on entering the state, and again each time an accumulated
 * timer reaches timeInterval. The timer is shared between OnEnter, which zeroes it, and OnUpdate,
 * which advances it by frame time.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Add a value to a Float variable over time.")]
    public class AddFloatValueForTime : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The variable to add the value to.")]
        public FsmFloat floatVariable;

        [RequiredField]
        [Tooltip("The value to add.")]
        public FsmFloat addValue;

        [RequiredField]
        [Tooltip("Time between each addition.")]
        public FsmFloat timeInterval;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private float timer;

        public override void Reset()
        {
            floatVariable = null;
            addValue = null;
            timeInterval = 1f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            timer = 0f;
            DoAddValue();
        }

        public override void OnUpdate()
        {
            timer += Time.deltaTime;

            // The timer restarts at zero rather than keeping the overshoot. With a 1-second
            // interval and 0.3-second frames, additions land at 1.2 s, 2.4 s and so on.
            if (timer >= timeInterval.Value)
            {
                DoAddValue();
                timer = 0f;
            }

            // Without everyFrame the action finishes after its first update.
            if (!everyFrame)
            {
                Finish();
            }
        }

        private void DoAddValue()
        {
            if (floatVariable != null && addValue != null)
            {
                floatVariable.Value += addValue.Value;
            }
        }
    }
}
