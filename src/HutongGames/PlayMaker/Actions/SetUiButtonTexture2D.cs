/*
 * Replaces the picture on a UI Button with a texture, once per state entry. It reads the texture,
 * wraps it in a new sprite and assigns that sprite to the Button's Image. Each missing piece
 * (object, Button, or a value that is not a Texture2D) logs a warning and skips the change, and
 * every path finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Set the Texture2D image of a UI Button")]
    public class SetUiButtonTexture2D : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The UI Button to set the image for")]
        public FsmOwnerDefault button;

        [RequiredField]
        [Tooltip("The Texture2D image to set")]
        public FsmTexture image;

        /// <summary>
        /// The sprite this action instance made last. It is kept so the next entry can destroy it
        /// instead of leaving it behind.
        /// </summary>
        private Sprite madeSprite;

        public override void Reset()
        {
            button = null;
            image = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(button);

            if (go != null)
            {
                Button uiButton = go.GetComponent<Button>();
                if (uiButton != null)
                {
                    // FsmTexture holds any Texture. Only a Texture2D can back a sprite, so any
                    // other texture type takes the warning branch.
                    Texture2D tex = image.Value as Texture2D;
                    if (tex != null)
                    {
                        // Covers the whole texture with a centred pivot. A new sprite is made on
                        // every entry; the one made on an earlier entry is destroyed once this
                        // one replaces it on the same Image.
                        Sprite newSprite = Sprite.Create(
                            tex,
                            new Rect(0, 0, tex.width, tex.height),
                            Vector2.one * 0.5f
                        );
                        // The old sprite is destroyed only while the Image still shows it. If
                        // something else has set a different sprite since, the old one is left
                        // alone.
                        if (madeSprite != null && uiButton.image.sprite == madeSprite)
                        {
                            Object.Destroy(madeSprite);
                        }
                        uiButton.image.sprite = newSprite;
                        madeSprite = newSprite;
                    }
                    else
                    {
                        Debug.LogWarning("The provided object is not a Texture2D");
                    }
                }
                else
                {
                    Debug.LogWarning("No Button component found on GameObject: " + go.name);
                }
            }
            else
            {
                Debug.LogWarning("Button GameObject not set.");
            }

            // Runs after every branch, including the warning ones, so the action completes in a
            // single frame.
            Finish();
        }
    }
}
