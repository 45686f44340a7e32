/*
 * Counts the number shown in a Text component from startValue to targetValue over duration
 * seconds, then sends finishEvent. OnEnter shows the start value at once. OnUpdate recomputes the
 * number each frame from elapsed time rather than stepping it.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Animates an INT value increase on a specified UI Text over a specified time.")]
    public class AnimateUITextValue : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The UI Text component to animate.")]
        public FsmOwnerDefault uiTextObject;

        [RequiredField]
        [Tooltip("The starting INT value.")]
        public FsmInt startValue;

        [RequiredField]
        [Tooltip("The target INT value.")]
        public FsmInt targetValue;

        [RequiredField]
        [Tooltip("The time in seconds over which the value should animate.")]
        public FsmFloat duration;

        [Tooltip("Event to send when the animation completes.")]
        public FsmEvent finishEvent;

        private Text uiText;
        /// <summary>
        /// Holds only the number last written to the Text, since each frame recomputes it from
        /// scratch.
        /// </summary>
        private int currentValue;
        private float elapsedTime;

        public override void Reset()
        {
            uiTextObject = null;
            startValue = 0;
            targetValue = 0;
            duration = 1.0f;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(uiTextObject);
            if (go != null)
            {
                uiText = go.GetComponent<Text>();
            }

            if (uiText == null)
            {
                Finish();
                return;
            }

            currentValue = startValue.Value;
            elapsedTime = 0f;
            uiText.text = currentValue.ToString();
        }

        public override void OnUpdate()
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / duration.Value);

            // For example, counting from 0 to 100 over 2 seconds shows 25 after 0.5 s. A target
            // below the start counts down.
            currentValue = Mathf.RoundToInt(Mathf.Lerp(startValue.Value, targetValue.Value, t));
            uiText.text = currentValue.ToString();

            // t is clamped to 1, so the last frame shows targetValue exactly before finishEvent is
            // sent.
            if (t >= 1.0f)
            {
                Fsm.Event(finishEvent);
                Finish();
            }
        }
    }
}
