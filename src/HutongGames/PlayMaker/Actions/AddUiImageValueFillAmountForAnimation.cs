/*
 * Animates the fill amount of an Image from its current value to that value plus amount, over
 * duration seconds, then sends finishEvent. OnEnter captures the start and the clamped target.
 * OnUpdate interpolates between them each frame by elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Smoothly increases the Fill Amount of a specified UI Image by a specified value over a specified time.")]
    public class AddUiImageValueFillAmountForAnimation : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image to animate.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The amount to increase the Fill Amount by.")]
        public FsmFloat amount;

        [Tooltip("The time over which to animate the increase.")]
        public FsmFloat duration;

        [Tooltip("Event to send when the animation is complete.")]
        public FsmEvent finishEvent;

        private Image uiImage;
        private float startFillAmount;
        private float targetFillAmount;
        private float elapsedTime;

        public override void Reset()
        {
            gameObject = null;
            amount = 0f;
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

            uiImage = go.GetComponent<Image>();
            if (uiImage == null)
            {
                Finish();
                return;
            }

            startFillAmount = uiImage.fillAmount;
            // The target is kept within 0 to 1. For example, a start of 0.8 with an amount of 0.5
            // gives a target of 1, and a negative amount animates downward.
            targetFillAmount = Mathf.Clamp01(startFillAmount + amount.Value);
            elapsedTime = 0f;
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;

            // t runs from 0 to 1 with elapsed time. Halfway through, the 0.8-to-1 case above shows
            // 0.9.
            float t = Mathf.Clamp01(elapsedTime / duration.Value);
            uiImage.fillAmount = Mathf.Lerp(startFillAmount, targetFillAmount, t);

            // The last frame lands exactly on the target because t is clamped to 1 before the
            // lerp.
            if (t >= 1f)
            {
                Fsm.Event(finishEvent);
                Finish();
            }
        }
    }
}
