/*
 * Picks one Animator bool parameter at random from the entries flagged as enabled, sets it true
 * and sets the other enabled ones false. Names and flags are paired arrays read at the same index,
 * and parameters whose flag is off are not touched. A missing object finishes silently. A missing
 * Animator, an empty list or no enabled entry each logs a warning and changes nothing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Animator)]
    [Tooltip("Set one random BOOL parameter to True from a list of BOOL parameters in the specified Animator.")]
    public class SetRandomAnimatorBool : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Animator component.")]
        public FsmOwnerDefault gameObject;

        [CompoundArray("Bool Parameters", "Bool Parameter Name", "Is Enabled")]
        [Tooltip("Name of the Animator Bool parameter.")]
        public FsmString[] boolParameters;

        [Tooltip("Only one of the Bool parameters will be set to True.")]
        public FsmBool[] isEnabled;

        private Animator animator;

        public override void Reset()
        {
            gameObject = null;
            boolParameters = new FsmString[0];
            isEnabled = new FsmBool[0];
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                Debug.LogWarning("Missing Animator component on " + go.name);
                Finish();
                return;
            }

            SetRandomBool();
            Finish();
        }

        private void SetRandomBool()
        {
            if (boolParameters.Length == 0)
            {
                Debug.LogWarning("No Bool parameters specified.");
                return;
            }

            int selectedIndex = -1;
            int enabledCount = 0;

            // 有効なBool値の数を数える
            for (int i = 0; i < boolParameters.Length; i++)
            {
                // isEnabled is read at every index of boolParameters, so it must be at least as
                // long as that array.
                if (isEnabled[i].Value)
                {
                    enabledCount++;
                }
            }

            // 有効なBool値からランダムに選択
            if (enabledCount > 0)
            {
                // Random.Range with int arguments excludes the maximum, so randomIndex falls
                // between 0 and enabledCount - 1.
                int randomIndex = Random.Range(0, enabledCount);
                enabledCount = 0;

                // Maps randomIndex, which counts only enabled entries, back to a real array index.
                // For example, flags [true, false, true, true] give an enabledCount of 3, and a
                // randomIndex of 1 passes over index 0, skips index 1 and lands on index 2.
                for (int i = 0; i < boolParameters.Length; i++)
                {
                    if (isEnabled[i].Value)
                    {
                        if (enabledCount == randomIndex)
                        {
                            selectedIndex = i;
                            break;
                        }
                        enabledCount++;
                    }
                }

                // 選ばれたBool値だけをtrueに設定、それ以外はfalseに設定
                for (int i = 0; i < boolParameters.Length; i++)
                {
                    // Parameters whose flag is off keep whatever value the Animator already holds.
                    if (isEnabled[i].Value)
                    {
                        animator.SetBool(boolParameters[i].Value, i == selectedIndex);
                    }
                }
            }
            else
            {
                Debug.LogWarning("No enabled Bool parameters specified.");
            }
        }
    }
}
