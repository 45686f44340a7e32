/*
 * Fades every Text under the target from the first Text's current alpha to finalAlpha over
 * duration seconds of scaled frame time, then sends finishedEvent. OnEnter collects the Texts and
 * the start value. Each OnUpdate advances the elapsed time and writes the interpolated alpha to
 * all of them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Gradually change the alpha transparency of all UI Text components in the specified GameObject and its children over a specified time, and send an event when the final alpha is reached.")]
    public class SetAlphaUiTextForTime : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the UI Text components.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The final alpha transparency to set.")]
        [HasFloatSlider(0f, 1f)]
        public FsmFloat finalAlpha;

        [Tooltip("The time in seconds to complete the transparency change.")]
        public FsmFloat duration;

        [Tooltip("Event to send when the final alpha is reached.")]
        public FsmEvent finishedEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private Text[] uiTexts;
        private float initialAlpha;
        private float elapsedTime;

        public override void Reset()
        {
            gameObject = null;
            finalAlpha = 1f;
            duration = 1f;
            finishedEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                Finish();
                return;
            }

            // Includes the target's own Text. If no Text is found, the action finishes without
            // sending finishedEvent.
            uiTexts = go.GetComponentsInChildren<Text>();
            if (uiTexts.Length == 0)
            {
                Finish();
                return;
            }

            // Initialize variables
            initialAlpha = uiTexts[0].color.a;
            elapsedTime = 0f;
        }

        public override void OnUpdate()
        {
            DoChangeAlpha();
        }

        private void DoChangeAlpha()
        {
            if (uiTexts == null)
            {
                return;
            }

            elapsedTime += Time.deltaTime;
            // Example: initial alpha 1, finalAlpha 0, duration 2; after 0.5 s, t is 0.25 and every
            // Text gets 0.75.
            float t = Mathf.Clamp01(elapsedTime / duration.Value);
            float currentAlpha = Mathf.Lerp(initialAlpha, finalAlpha.Value, t);

            foreach (var text in uiTexts)
            {
                Color color = text.color;
                color.a = currentAlpha;
                text.color = color;
            }

            // With everyFrame set, the action keeps running after the end. The alpha stays at
            // finalAlpha and finishedEvent is sent again on each later frame unless it changes the
            // state.
            if (elapsedTime >= duration.Value)
            {
                Fsm.Event(finishedEvent);
                if (!everyFrame)
                {
                    Finish();
                }
            }
        }
    }
}
