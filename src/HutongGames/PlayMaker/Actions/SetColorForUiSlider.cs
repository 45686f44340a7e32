/*
 * Sets the color of the Image on a UI Slider's fill rect once on entering the state, then
 * finishes. DoSetColor walks from the target GameObject to its Slider, then to the Slider's
 * fillRect, then to the Image there. At the first missing step it logs an error naming the
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UI")]
    [Tooltip("Set the fill color of a UI Slider")]
    public class SetColorForUISlider : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("The GameObject with the UI Slider component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The color to set for the fill area of the UI Slider.")]
        public FsmColor color;

        public override void Reset()
        {
            gameObject = null;
            color = Color.white;
        }

        public override void OnEnter()
        {
            DoSetColor();
            Finish();
        }

        private void DoSetColor()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target returns quietly, before the error messages below, which use the
            // GameObject's name, could be built.
            if (go == null)
            {
                return;
            }

            Slider slider = go.GetComponent<Slider>();
            if (slider != null && slider.fillRect != null)
            {
                // The Image is looked up on the fillRect's own GameObject, not on the slider or on
                // other children.
                Image fillImage = slider.fillRect.GetComponent<Image>();
                if (fillImage != null)
                {
                    fillImage.color = color.Value;
                }
                else
                {
                    LogError("Missing Image component on fillRect of " + go.name);
                }
            }
            else
            {
                LogError("Missing Slider component or fillRect on " + go.name);
            }
        }
    }
}
