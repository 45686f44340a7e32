/*
 * Replaces the alpha of a color variable with a value from a 0 to 255 integer in one step and
 * finishes at once, keeping red, green and blue.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {

    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Sets the alpha value of a specified color variable.")]
    public class SetColorForAlpha : FsmStateAction {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The color variable to set the alpha value of.")]
        public FsmColor colorVariable;

        [RequiredField]
        [Tooltip("The alpha value (0-255) to set.")]
        public FsmInt alphaValue;

        public override void Reset()
        {
            colorVariable = null;
            alphaValue = null;
        }

        public override void OnEnter()
        {
            if (colorVariable != null)
            {
                Color color = colorVariable.Value;
                // Divides by 255 and clamps, so 128 gives about 0.502, 300 gives 1 and -10 gives
                // 0.
                color.a = Mathf.Clamp01(alphaValue.Value / 255f);
                colorVariable.Value = color;
            }
            Finish();
        }
    }
}
