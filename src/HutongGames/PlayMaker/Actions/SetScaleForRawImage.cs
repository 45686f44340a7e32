/*
 * Scales a RawImage's RectTransform from its current local scale to newScale over time seconds,
 * then sends finishedEvent. OnEnter records the starting scale and the real-time start stamp.
 * OnUpdate interpolates from that stamp until the clamped progress reaches 1. Because it uses
 * Time.realtimeSinceStartup, the animation runs at the same speed whatever Time.timeScale is,
 * including when the game is paused with a time scale of 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Changes the scale of a UI RawImage over time.")]
    public class SetScaleForRawImage : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(RawImage))]
        [Tooltip("The GameObject with the RawImage component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The scale to change to.")]
        public FsmVector3 newScale;

        [Tooltip("The time to take to reach the new scale.")]
        public FsmFloat time;

        [Tooltip("Event to send when the scale has reached the new size.")]
        public FsmEvent finishedEvent;

        private RawImage rawImage;
        /// <summary>
        /// The scale at the moment of entry, not a remembered default; repeated entries start from
        /// wherever the last run ended.
        /// </summary>
        private Vector3 originalScale;
        private Vector3 targetScale;
        /// <summary>
        /// A real-time stamp; it is compared against Time.realtimeSinceStartup, not scaled game
        /// time.
        /// </summary>
        private float startTime;
        /// <summary>
        /// Set only after OnEnter has found the RawImage and cleared when the target is reached, so
        /// OnUpdate ignores frames outside an active animation.
        /// </summary>
        private bool isChangingScale;

        public override void Reset()
        {
            gameObject = null;
            newScale = new FsmVector3 { UseVariable = false };
            time = 1.0f;
            finishedEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            rawImage = go.GetComponent<RawImage>();
            if (rawImage == null)
            {
                Finish();
                return;
            }

            originalScale = rawImage.rectTransform.localScale;
            targetScale = newScale.Value;
            startTime = Time.realtimeSinceStartup;
            isChangingScale = true;
        }

        public override void OnUpdate()
        {
            if (isChangingScale)
            {
                float elapsedTime = Time.realtimeSinceStartup - startTime;
                // Progress is elapsed time over duration, clamped to [0, 1]. For example, with
                // time 2 and 0.5 s elapsed, progress is 0.25 and the scale is a quarter of the way
                // to the target.
                float progress = Mathf.Clamp01(elapsedTime / time.Value);
                rawImage.rectTransform.localScale = Vector3.Lerp(originalScale, targetScale, progress);

                // Clamping makes progress reach exactly 1, so the final frame sets the exact
                // target scale before the event is sent.
                if (progress >= 1.0f)
                {
                    isChangingScale = false;
                    Fsm.Event(finishedEvent);
                    Finish();
                }
            }
        }
    }
}
