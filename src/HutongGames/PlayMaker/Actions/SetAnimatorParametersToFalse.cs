/*
 * Sets every bool parameter of the target's Animator to false, except the one named by
 * parameterName. It does this once on entry and finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Animator)]
    [Tooltip("Set all Animator Parameters to False except the specified one.")]
    public class SetAnimatorParametersToFalse : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Animator))]
        [Tooltip("The GameObject with the Animator component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the Animator parameter to keep as True.")]
        public FsmString parameterName;

        private Animator animator;

        public override void Reset()
        {
            gameObject = null;
            parameterName = null;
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
                // A missing target finishes silently, while a missing Animator logs an error
                // first.
                LogError("Missing Animator component on " + go.name);
                Finish();
                return;
            }

            SetParametersToFalseExcept();
            Finish();
        }

        private void SetParametersToFalseExcept()
        {
            for (int i = 0; i < animator.parameterCount; i++)
            {
                var param = animator.GetParameter(i);
                // The named parameter is left as it is, not set to true, and trigger, float and
                // int parameters are not touched. A name that matches no bool parameter means all
                // bools become false.
                if (param.type == AnimatorControllerParameterType.Bool && param.name != parameterName.Value)
                {
                    animator.SetBool(param.name, false);
                }
            }
        }
    }
}
