/*
 * Grows an Image's transform scale toward targetScale while fading its alpha to zero over duration
 * seconds, then finishes. OnEnter stores the starting scale and color. OnUpdate interpolates both
 * from those fixed starting values with the same t, so the scale and the fade stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Animate the scale and fade of a UI Image.")]
    public class AnimateUIImage : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The GameObject with the UI Image component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The duration of the animation in seconds.")]
        public FsmFloat duration;

        [RequiredField]
        [Tooltip("The scale to which the UI Image will grow.")]
        public FsmVector3 targetScale;

        private float elapsedTime;
        /// <summary>
        /// Captured once on entry. Interpolating from these stored values, rather than from the
        /// current ones, keeps the motion linear.
        /// </summary>
        private Vector3 startScale;
        private Color startColor;
        private Image image;

        public override void Reset()
        {
            gameObject = null;
            duration = 1f;
            targetScale = Vector3.one;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                image = go.GetComponent<Image>();
                if (image != null)
                {
                    startScale = image.transform.localScale;
                    startColor = image.color;
                    elapsedTime = 0f;
                }
                else
                {
                    Finish();
                }
            }
            else
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // When OnEnter found no Image it has already called Finish, and this guard skips the
            // frame.
            if (image != null)
            {
                elapsedTime += Time.deltaTime;
                float t = Mathf.Clamp01(elapsedTime / duration.Value);

                // Grow the image
                image.transform.localScale = Vector3.Lerp(startScale, targetScale.Value, t);

                // Fade out the image
                image.color = Color.Lerp(startColor, new Color(startColor.r, startColor.g, startColor.b, 0f), t);

                // No event is sent at the end, and the Image is left scaled up and fully
                // transparent.
                if (t >= 1f)
                {
                    Finish();
                }
            }
        }
    }
}
