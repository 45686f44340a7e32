/*
 * Fades a UI Image's color from its value on entry to a target color over a set time. OnEnter
 * resets the timer and records the starting color. OnUpdate advances the timer and interpolates
 * until the time is reached, then finishes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Changes the color of a UI Image over time.")]
    public class SetColorForUiImage : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The GameObject with the Image UI component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The color to change to.")]
        public FsmColor color;

        [Tooltip("The time to take to change to the color.")]
        public FsmFloat time;

        /// <summary>
        /// Seconds since OnEnter, advanced by Time.deltaTime each frame.
        /// </summary>
        private float elapsedTime;
        private Color startColor;
        private Image image;

        public override void Reset()
        {
            gameObject = null;
            color = Color.white;
            time = 1.0f;
        }

        public override void OnEnter()
        {
            elapsedTime = 0.0f;
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                image = go.GetComponent<Image>();
                if (image != null)
                {
                    startColor = image.color;
                }
            }
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;
            if (image != null)
            {
                // Color.Lerp clamps its fraction to the range 0 to 1. With a time of 2 and 0.5
                // seconds elapsed, the color is a quarter of the way to the target. Once elapsed
                // time passes the set time, the result is exactly the target.
                image.color = Color.Lerp(startColor, color.Value, elapsedTime / time.Value);
                // Finishing comes after the write, so the last frame applies the full target
                // color.
                if (elapsedTime >= time.Value)
                {
                    Finish();
                }
            }
        }
    }
}
