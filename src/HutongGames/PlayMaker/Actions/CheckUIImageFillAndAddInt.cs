/*
 * Watches a UI Image's fill amount and adds addValue to targetInt once each time the fill reaches
 * maxValue, re-arming when the fill drops back below it. OnEnter only finds the Image and every
 * check happens in OnUpdate, so even without everyFrame, one check runs on the first update before
 * the action finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Adds a specified int value to a target int variable each time the fill amount of a specified UI Image reaches a specified max value.")]
    public class CheckUIImageFillAndAddInt : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image component to check the fill amount.")]
        public FsmOwnerDefault image;

        [RequiredField]
        [Tooltip("The maximum fill amount value (0-1).")]
        public FsmFloat maxValue;

        [RequiredField]
        [Tooltip("The int value to add to the target int variable.")]
        public FsmInt addValue;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The int variable to store the accumulated value.")]
        public FsmInt targetInt;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        private Image imageComponent;
        /// <summary>
        /// This latch stops a single crossing from adding more than once while the fill stays at or
        /// above maxValue. It is cleared on entry and on exit, so each visit to the state starts
        /// armed.
        /// </summary>
        private bool alreadyAdded;

        public override void Reset()
        {
            image = null;
            maxValue = 1.0f;
            addValue = 1;
            targetInt = null;
            everyFrame = false;
            alreadyAdded = false;
        }

        public override void OnEnter()
        {
            alreadyAdded = false;

            if (image == null)
            {
                Finish();
                return;
            }

            GameObject go = Fsm.GetOwnerDefaultTarget(image);
            if (go == null)
            {
                Finish();
                return;
            }

            imageComponent = go.GetComponent<Image>();
            if (imageComponent == null)
            {
                Finish();
                return;
            }
        }

        public override void OnUpdate()
        {
            if (imageComponent == null || targetInt == null)
            {
                Finish();
                return;
            }

            // Example with maxValue 1 and addValue 1: fills of 0.5, 1, 1, 0.3 and 1 over five
            // frames add 1 on the second frame and again on the fifth, so targetInt grows by 2.
            if (imageComponent.fillAmount >= maxValue.Value && !alreadyAdded)
            {
                targetInt.Value += addValue.Value;
                alreadyAdded = true;
            }
            else if (imageComponent.fillAmount < maxValue.Value)
            {
                alreadyAdded = false;
            }

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnExit()
        {
            alreadyAdded = false;
        }
    }
}
