/*
 * Sets one Bool variable in an array to false, chosen by index, and then finishes. An index
 * outside the array logs an error and changes nothing.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Variable)]
    [Tooltip("Sets the specified Bool variable to False at the given index.")]
    public class SetBoolAtIndexFalse : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The index of the Bool variable to set to False.")]
        public FsmInt index;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Bool variables to be set to False.")]
        public FsmBool[] boolVariables;

        public override void Reset()
        {
            index = 0;
            boolVariables = new FsmBool[1];
        }

        public override void OnEnter()
        {
            // Read once here. For an array of 3, index 2 clears the last entry, while index 3 or
            // -1 goes to the error branch.
            int targetIndex = index.Value;

            // Check if the index is within the bounds of the boolVariables array.
            if (targetIndex < 0 || targetIndex >= boolVariables.Length)
            {
                LogError("Index out of range.");
                Finish();
                return;
            }

            boolVariables[targetIndex].Value = false;
            Finish();
        }
    }
}
