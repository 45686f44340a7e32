/*
 * Scales a UI Text's transform from its scale at entry to finalScale over a duration. OnEnter
 * records the starting localScale and resets the clock. Each update interpolates by elapsed time
 * and finishes when the interpolation reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Gradually increases the scale of a specified UI Text over a specified time period.")]
    public class SetUiTextScaleForTime : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Text))]
        [Tooltip("The UI Text to scale.")]
        public FsmOwnerDefault uiTextObject;

        [RequiredField]
        [Tooltip("The final scale to reach.")]
        public FsmVector3 finalScale;

        [RequiredField]
        [Tooltip("The time in seconds over which to scale the UI Text.")]
        public FsmFloat duration;

        /// <summary>
        /// Kept between entries. If the target object is missing on a later entry, the earlier Text
        /// is still used.
        /// </summary>
        private Text uiText;
        /// <summary>
        /// Read from the transform on entry, so the tween always starts from the current size.
        /// </summary>
        private Vector3 initialScale;
        private float elapsedTime;

        public override void Reset()
        {
            uiTextObject = null;
            finalScale = new Vector3(1, 1, 1);
            duration = 1.0f;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(uiTextObject);
            if (go != null)
            {
                uiText = go.GetComponent<Text>();
                if (uiText != null)
                {
                    initialScale = uiText.transform.localScale;
                }
                elapsedTime = 0f;
            }

            // Without a Text the action finishes at once.
            if (uiText == null)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Leaves without finishing. It can only be reached if the Text was destroyed after
            // entry.
            if (uiText == null)
            {
                return;
            }

            elapsedTime += Time.deltaTime;
            // For example, initial scale (1,1,1), final (2,2,2) and duration 1 give
            // (1.25,1.25,1.25) after 0.25 seconds.
            float t = Mathf.Clamp01(elapsedTime / duration.Value);
            uiText.transform.localScale = Vector3.Lerp(initialScale, finalScale.Value, t);

            if (t >= 1.0f)
            {
                Finish();
            }
        }
    }
}
