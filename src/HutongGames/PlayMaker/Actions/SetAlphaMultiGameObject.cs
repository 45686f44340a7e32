/*
 * Sets one alpha value on several kinds of UI component found on each listed GameObject: a
 * Button's normal color, an Image, a Text, and for a Slider its first Image found by
 * GetComponentInChildren and the Image on its fill rect. It runs once on entry and, with
 * everyFrame, again each frame. Each component type is looked up separately, so an object that
 * carries several of them has all of them changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sets the alpha transparency of multiple UI elements (Button, Image, Text, Slider) every frame")]
    public class SetAlphaMultiGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Array of UI elements to change alpha")]
        public FsmGameObject[] gameObjects;

        [RequiredField]
        [Tooltip("Alpha value to set (0-1)")]
        public FsmFloat alpha;

        [Tooltip("Update every frame")]
        public bool everyFrame;

        public override void Reset()
        {
            // Reset leaves an empty array rather than null, so the loop does nothing until entries
            // are added.
            gameObjects = new FsmGameObject[0];
            alpha = 1f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            SetAlpha();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            SetAlpha();
        }

        private void SetAlpha()
        {
            foreach (FsmGameObject fsmGameObject in gameObjects)
            {
                if (fsmGameObject.Value == null)
                    continue;

                // Set alpha for Button
                Button button = fsmGameObject.Value.GetComponent<Button>();
                // Only normalColor changes; the highlighted, pressed and other state colors keep
                // their alpha. ColorBlock is a struct, so the edited copy must be assigned back.
                if (button != null)
                {
                    var colors = button.colors;
                    colors.normalColor = new Color(colors.normalColor.r, colors.normalColor.g, colors.normalColor.b, alpha.Value);
                    button.colors = colors;
                }

                // Set alpha for Image
                Image image = fsmGameObject.Value.GetComponent<Image>();
                if (image != null)
                {
                    Color imageColor = image.color;
                    image.color = new Color(imageColor.r, imageColor.g, imageColor.b, alpha.Value);
                }

                // Set alpha for Text
                Text text = fsmGameObject.Value.GetComponent<Text>();
                if (text != null)
                {
                    Color textColor = text.color;
                    text.color = new Color(textColor.r, textColor.g, textColor.b, alpha.Value);
                }

                // Set alpha for Slider
                Slider slider = fsmGameObject.Value.GetComponent<Slider>();
                if (slider != null)
                {
                    // Set alpha for Slider background (Image component)
                    Image bgImage = slider.GetComponentInChildren<Image>();
                    if (bgImage != null)
                    {
                        Color bgColor = bgImage.color;
                        bgImage.color = new Color(bgColor.r, bgColor.g, bgColor.b, alpha.Value);
                    }

                    // Set alpha for Slider fill (Image component of the fill rect)
                    Image fillImage = slider.fillRect != null ? slider.fillRect.GetComponent<Image>() : null;
                    if (fillImage != null)
                    {
                        Color fillColor = fillImage.color;
                        fillImage.color = new Color(fillColor.r, fillColor.g, fillColor.b, alpha.Value);
                    }
                }
            }
        }
    }
}
