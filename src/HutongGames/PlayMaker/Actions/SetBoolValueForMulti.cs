/*
 * Writes one Bool value into each entry of an array of Bool variables. This happens once on
 * entering the state, or every frame when everyFrame is set. Null entries in the array are
 * skipped.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Variable)]
    [Tooltip("Sets the value of multiple Bool variables.")]
    public class SetBoolValueForMulti : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Bool variables to set.")]
        public FsmBool[] boolVariables;

        [RequiredField]
        [Tooltip("The value to set the Bool variables to.")]
        public FsmBool boolValue;

        [Tooltip("Repeat every frame. Useful if any of the Bool variables are changing.")]
        public bool everyFrame;

        public override void Reset()
        {
            boolVariables = null;
            boolValue = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            SetBoolValues();

            // With everyFrame off the action ends here. Otherwise it stays active, and OnUpdate
            // repeats the write each frame until the state exits.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            SetBoolValues();
        }

        private void SetBoolValues()
        {
            // A null array is a no-op rather than an error.
            if (boolVariables != null)
            {
                foreach (FsmBool boolVar in boolVariables)
                {
                    if (boolVar != null)
                    {
                        boolVar.Value = boolValue.Value;
                    }
                }
            }
        }
    }
}
