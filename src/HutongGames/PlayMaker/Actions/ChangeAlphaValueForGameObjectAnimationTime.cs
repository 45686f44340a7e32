/*
 * Fades a UI Image's alpha from 0 up to 1 and back down, over and over, until the state exits. The
 * action never finishes once the Image is found. OnEnter finds and caches the Image, resets the
 * timer and direction, and starts fully transparent. OnUpdate then advances the shared timer and
 * flips the direction each time a half-cycle completes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Animate the alpha of a UI Image from 0 to 1, then 1 to 0 smoothly over a specified time. This animation loops.")]
    public class ChangeAlphaValueForGameObjectAnimationTime : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target GameObject that has a UI Image component.")]
        public FsmGameObject targetGameObject;

        [RequiredField]
        [Tooltip("Time (in seconds) it takes to change alpha from 0 to 1 or 1 to 0.")]
        public FsmFloat animationTime;

        private Image targetImage;
        private float timer = 0f;
        /// <summary>
        /// Direction of the current half-cycle; OnUpdate flips it whenever t reaches 1.
        /// </summary>
        private bool isForward = true; // True: 0 -> 1, False: 1 -> 0

        public override void Reset()
        {
            targetGameObject = null;
            animationTime = 1.0f;
        }

        public override void OnEnter()
        {
            if (targetGameObject.Value == null)
            {
                Finish();
                return;
            }

            targetImage = targetGameObject.Value.GetComponent<Image>();
            if (targetImage == null)
            {
                Finish();
                return;
            }

            // Resetting here makes every entry start from transparent and go upward, wherever an
            // earlier entry stopped.
            timer = 0f;
            isForward = true;
            SetAlpha(0f);
        }

        public override void OnUpdate()
        {
            // A duration of zero or less leaves the alpha frozen where it is instead of dividing
            // by it.
            if (targetImage == null || animationTime.Value <= 0f)
                return;

            timer += Time.deltaTime;

            // Example: animationTime 2 and timer 0.5 give t 0.25, so alpha is 0.25 going up or
            // 0.75 going down.
            float t = Mathf.Clamp01(timer / animationTime.Value);
            float alpha = isForward ? Mathf.Lerp(0f, 1f, t) : Mathf.Lerp(1f, 0f, t);

            SetAlpha(alpha);

            if (t >= 1f)
            {
                // Restarting from 0 drops any overshoot past the duration, so each half-cycle
                // starts exactly at the opposite end.
                timer = 0f;
                isForward = !isForward;
            }
        }

        private void SetAlpha(float alpha)
        {
            // Color is a struct, so a copy is edited and then written back whole.
            Color c = targetImage.color;
            c.a = alpha;
            targetImage.color = c;
        }
    }
}
