/*
 * Makes an Image's alpha swing between minAlpha and maxAlpha, each half taking duration seconds,
 * while the state is active. OnEnter sets the alpha to maxAlpha and records the start time.
 * OnUpdate measures t from that time; each time t reaches 1 it flips the increasing flag and
 * restarts the clock. With everyFrame off the action finishes on its first update.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GUILayout)]
    [Tooltip("Flashes a UI Image by changing its alpha from max to min continuously.")]
    public class ChangeAlphaForUiImage : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image to change alpha.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The maximum alpha value.")]
        public FsmFloat maxAlpha;

        [RequiredField]
        [Tooltip("The minimum alpha value.")]
        public FsmFloat minAlpha;

        [Tooltip("The time to change alpha.")]
        public FsmFloat duration;

        [Tooltip("Repeat every frame while the state is active.")]
        public FsmBool everyFrame;

        private Image image;
        /// <summary>
        /// Time.time at the start of the current half-swing; t is measured from here.
        /// </summary>
        private float startTime;
        /// <summary>
        /// Direction of the current half-swing, flipped when a half completes.
        /// </summary>
        bool increasing = true;

        public override void Reset()
        {
            gameObject = null;
            maxAlpha = 1f;
            minAlpha = 0f;
            duration = 1f;
            everyFrame = true;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            image = null;
            if (go != null)
            {
                image = go.GetComponent<Image>();

                if (image != null)
                {
                    // Only alpha is replaced; the RGB channels keep their current values.
                    image.color = new Color(image.color.r, image.color.g, image.color.b, maxAlpha.Value);
                    startTime = Time.time;
                }
            }

            // No target, or no Image on it, ends the action before OnUpdate can use the field.
            if (image == null)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame.Value)
            {
                float newAlpha = image.color.a;
                // Lerp clamps t, so a frame that overshoots still lands on the bound: with
                // duration 1 and 1.2 s elapsed the alpha is exactly the half's end value before
                // the direction flips.
                float t = (Time.time - startTime) / duration.Value;

                if (increasing)
                {
                    newAlpha = Mathf.Lerp(minAlpha.Value, maxAlpha.Value, t);
                    if (t >= 1f)
                    {
                        increasing = false;
                        // Restarting the clock at the flip drops any overshoot, so each half
                        // starts again from t near zero.
                        startTime = Time.time;
                    }
                }
                else
                {
                    newAlpha = Mathf.Lerp(maxAlpha.Value, minAlpha.Value, t);
                    if (t >= 1f)
                    {
                        increasing = true;
                        startTime = Time.time;
                    }
                }

                image.color = new Color(image.color.r, image.color.g, image.color.b, newAlpha);
            }
            else
            {
                Finish();
            }
        }
    }
}
