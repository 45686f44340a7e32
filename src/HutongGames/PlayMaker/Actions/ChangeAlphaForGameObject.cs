/*
 * Fades the alpha of every Graphic on an object and its children from one value to another over a
 * duration, leaving their RGB unchanged. The start value, end value and duration are copied on
 * entry, so changes to the variables mid-fade have no effect. Each frame sets the interpolated
 * alpha. Once the elapsed time passes the duration, the end value is set exactly, finishEvent is
 * sent and the action finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GUILayout)]
    [Tooltip("Change the alpha value of the child UI Image, UI Text, and UI Button components of a specified GameObject over a specified time period.")]
    public class ChangeAlphaForGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject whose child UI components' alpha values will be changed.")]
        public FsmOwnerDefault gameObject;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("The initial alpha value.")]
        public FsmFloat initialAlpha;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("The final alpha value.")]
        public FsmFloat finalAlpha;

        [Tooltip("The duration of the alpha change.")]
        public FsmFloat duration;

        [Tooltip("Event to send when the alpha change is complete.")]
        public FsmEvent finishEvent;

        /// <summary>
        /// Collected once on entry; components added afterwards are not faded.
        /// </summary>
        private Graphic[] graphics;
        private float elapsedTime;
        private float initialAlphaValue;
        private float finalAlphaValue;
        private float durationValue;
        public override void Reset()
        {
            gameObject = null;
            initialAlpha = 0f;
            finalAlpha = 1f;
            duration = 1f;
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

            // GetComponentsInChildren includes the object's own Graphic and, by default, skips
            // inactive children.
            graphics = go.GetComponentsInChildren<Graphic>();

            if (graphics == null || graphics.Length == 0)
            {
                Finish();
                return;
            }

            initialAlphaValue = initialAlpha.Value;
            finalAlphaValue = finalAlpha.Value;
            durationValue = duration.Value;

            elapsedTime = 0f;

            // The start alpha is applied on entry, so the object shows it before the first update.
            SetAlpha(initialAlphaValue);
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime <= durationValue)
            {
                // With duration 2 and 0.5 s elapsed, t is 0.25 and a fade from 0 to 1 gives alpha
                // 0.25.
                float t = elapsedTime / durationValue;
                float newAlpha = Mathf.Lerp(initialAlphaValue, finalAlphaValue, t);

                SetAlpha(newAlpha);
            }
            else
            {

                // Setting the end value outright covers the frame that overshoots the duration,
                // where no interpolation runs.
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
                    // Color is a struct, so it is copied, changed and assigned back for the change
                    // to take effect.
                    Color newColor = graphic.color;
                    newColor.a = alpha;
                    graphic.color = newColor;
                }
            }
        }
    }
}
