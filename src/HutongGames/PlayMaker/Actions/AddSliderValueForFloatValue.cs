/*
 * Adds a fixed amount to the value of a Slider on the owner or on a chosen GameObject, once, then
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Add a value to a Slider.")]
    public class AddSliderValueForFloatValue : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("The GameObject with the Slider component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The value to add.")]
        public FsmFloat addValue;

        public override void Reset()
        {
            gameObject = null;
            addValue = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target or Slider is ignored, and the action still finishes.
            if (go != null)
            {
                Slider slider = go.GetComponent<Slider>();
                if (slider != null)
                {
                    // The Slider clamps the value it is given to its own min and max, so adding
                    // past an end stops there. A negative amount subtracts.
                    slider.value += addValue.Value;
                }
            }

            Finish();
        }
    }
}
