/*
 * Fades the target and its UI children from their current alpha to targetAlpha over duration
 * seconds. OnEnter caches the CanvasGroup and the child components and reads a start alpha.
 * OnUpdate interpolates linearly with scaled game time, writes the value to every cached
 * component, and finishes once the full duration has passed.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Gradually change the alpha of child UI elements (Panel, RawImage, Text, Image) of a specified GameObject.")]
    public class SetAlphaUiAndImageAndText : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with UI components.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The target alpha value (0 to 1).")]
        public FsmFloat targetAlpha;

        [Tooltip("The duration over which to change the alpha.")]
        public FsmFloat duration;

        private GameObject go;
        private CanvasGroup canvasGroup;
        private Graphic[] graphics;
        private Text[] texts;
        private Image[] images;
        private float startAlpha;
        private float startTime;
        /// <summary>
        /// Guards OnUpdate. It is false until OnEnter has found a target, and false again once the
        /// fade has ended.
        /// </summary>
        private bool isChangingAlpha;

        public override void Reset()
        {
            gameObject = null;
            targetAlpha = 0f;
            duration = 1f;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                Finish();
                return;
            }

            canvasGroup = go.GetComponent<CanvasGroup>();
            graphics = go.GetComponentsInChildren<Graphic>();
            texts = go.GetComponentsInChildren<Text>();
            images = go.GetComponentsInChildren<Image>();

            // The start alpha comes from the CanvasGroup if the target has one, otherwise from the
            // first Graphic found, and is 0 when there is none.
            startAlpha = GetCurrentAlpha();
            startTime = Time.time;
            isChangingAlpha = true;
        }

        private float GetCurrentAlpha()
        {
            if (canvasGroup != null)
            {
                return canvasGroup.alpha;
            }
            else if (graphics.Length > 0)
            {
                return graphics[0].color.a;
            }
            else if (texts.Length > 0)
            {
                return texts[0].color.a;
            }
            else if (images.Length > 0)
            {
                return images[0].color.a;
            }
            return 0f;
        }

        public override void OnUpdate()
        {
            if (!isChangingAlpha)
            {
                return;
            }

            // A duration of zero or less jumps straight to the target. Example: start 1, target 0,
            // duration 2; after 0.5 s, t is 0.25 and the alpha is 0.75.
            float t = duration.Value > 0f ? Mathf.Clamp01((Time.time - startTime) / duration.Value) : 1f;
            float newAlpha = Mathf.Lerp(startAlpha, targetAlpha.Value, t);

            if (canvasGroup != null)
            {
                canvasGroup.alpha = newAlpha;
            }

            foreach (var graphic in graphics)
            {
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, newAlpha);
            }

            foreach (var text in texts)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, newAlpha);
            }

            foreach (var image in images)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, newAlpha);
            }

            // Finishes on the frame t reaches 1, after the exact target value has been written.
            if (t >= 1f)
            {
                isChangingAlpha = false;
                Finish();
            }
        }
    }
}
