/*
 * Runs a three-phase alpha curve on every Graphic of an object and its children: a ramp from the
 * initial to the maximum alpha, a hold at the maximum, and a ramp to the final alpha that ends at
 * totalTime. All settings are copied on entry, and elapsed time grows by deltaTime each frame to
 * pick the phase. After totalTime the final alpha is set exactly, finishEvent is sent and the
 * action finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GUILayout)]
    [Tooltip("Change the alpha value of the child UI Text and UI Image components of a specified GameObject over a specified time period.")]
    public class ChangeAlphaValueForGameObjectAnimation : FsmStateAction
    {

        [RequiredField]
        [Tooltip("The GameObject whose child UI Text and UI Image components' alpha values will be changed.")]
        public FsmOwnerDefault gameObject;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("The initial alpha value.")]
        public FsmFloat initialAlpha;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("The maximum alpha value.")]
        public FsmFloat maxAlpha;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("The final alpha value.")]
        public FsmFloat finalAlpha;

        [Tooltip("The time to reach the maximum alpha value.")]
        public FsmFloat timeToMaxAlpha;

        [Tooltip("The time to maintain the maximum alpha value.")]
        public FsmFloat timeAtMaxAlpha;

        [Tooltip("The total duration of the alpha animation.")]
        public FsmFloat totalTime;

        [Tooltip("Event to send when the alpha animation is complete.")]
        public FsmEvent finishEvent;

        private Graphic[] graphics;
        private float elapsedTime;
        private float initialAlphaValue;
        private float maxAlphaValue;
        private float finalAlphaValue;
        private float timeToMaxAlphaValue;
        private float timeAtMaxAlphaValue;
        /// <summary>
        /// End of the whole curve measured from entry; the last ramp takes totalDuration minus the
        /// rise and hold times.
        /// </summary>
        private float totalDuration;

        public override void Reset()
        {

            gameObject = null;
            initialAlpha = 0f;
            maxAlpha = 1f;
            finalAlpha = 0f;
            timeToMaxAlpha = 1f;
            timeAtMaxAlpha = 1f;
            totalTime = 5f;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                Finish();
                return;
            }

            // Includes the object's own Graphic and, by default, only active children; the list is
            // fixed for this run.
            graphics = go.GetComponentsInChildren<Graphic>();

            if (graphics == null || graphics.Length == 0)
            {
                Finish();
                return;
            }

            initialAlphaValue = initialAlpha.Value;
            maxAlphaValue = maxAlpha.Value;
            finalAlphaValue = finalAlpha.Value;
            timeToMaxAlphaValue = timeToMaxAlpha.Value;
            timeAtMaxAlphaValue = timeAtMaxAlpha.Value;
            totalDuration = totalTime.Value;

            elapsedTime = 0f;

            SetAlpha(initialAlphaValue);
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;

            // The defaults give 1 s up from 0 to 1, 1 s held at 1, then 3 s down to 0 within the 5
            // s total.
            if (elapsedTime <= timeToMaxAlphaValue)
            {
                float t = elapsedTime / timeToMaxAlphaValue;

                float newAlpha = Mathf.Lerp(initialAlphaValue, maxAlphaValue, t);

                SetAlpha(newAlpha);
            }
            else if (elapsedTime <= timeToMaxAlphaValue + timeAtMaxAlphaValue)
            {
                SetAlpha(maxAlphaValue);
            }
            else if (elapsedTime <= totalDuration)
            {
                // Time into the last phase divided by that phase's length: with the defaults at
                // 3.5 s, t = (3.5 − 1 − 1) / 3 = 0.5 and alpha is 0.5.
                float t = (elapsedTime - timeToMaxAlphaValue - timeAtMaxAlphaValue) / (totalDuration - timeToMaxAlphaValue - timeAtMaxAlphaValue);

                float newAlpha = Mathf.Lerp(maxAlphaValue, finalAlphaValue, t);

                SetAlpha(newAlpha);
            }
            else
            {
                // When totalTime is not larger than the rise plus hold, the third branch is never
                // taken, and the alpha jumps straight to the final value after the hold.
                SetAlpha(finalAlphaValue);
                Fsm.Event(finishEvent);
                Finish();
            }
        }

        private void SetAlpha(float alpha)
        {
            if (graphics != null)
            {
                foreach (Graphic graphic in graphics)
                {
                    // Only the alpha channel changes; the copy is written back because Color is a
                    // struct.
                    Color newColor = graphic.color;
                    newColor.a = alpha;
                    graphic.color = newColor;
                }
            }
        }
    }
}
