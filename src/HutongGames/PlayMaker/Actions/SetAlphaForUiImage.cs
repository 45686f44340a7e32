/*
 * Sets the alpha of the target's UI Image once on entry, keeping its red, green and blue, and
 * finishes in the same frame. A missing target or Image leaves everything unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sets the alpha value of a UI Image.")]
    public class SetAlphaForUiImage : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Image))]
        [Tooltip("The UI Image to set alpha.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The alpha value to set.")]
        public FsmFloat alpha;

        public override void Reset()
        {
            gameObject = null;
            alpha = 1f;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                Image image = go.GetComponent<Image>();
                if (image != null)
                {
                    Color color = image.color;
                    // Example: a color of (1, 0.5, 0, 1) with alpha 0.3 becomes (1, 0.5, 0, 0.3).
                    image.color = new Color(color.r, color.g, color.b, alpha.Value);
                }
            }

            Finish();
        }
    }
}
