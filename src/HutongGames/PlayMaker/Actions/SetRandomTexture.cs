/*
 * Picks one texture at random from the textures array, stores it in storeTexture, and can also
 * store the chosen index in storeIndex. The choice runs once in OnEnter and the action finishes in
 * the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("Set a random texture from a list of textures.")]
    public class SetRandomTexture : FsmStateAction
    {
        [RequiredField]
        [Tooltip("List of textures to choose from.")]
        public Texture[] textures;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the chosen texture in a variable.")]
        public FsmTexture storeTexture;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the chosen index in a variable.")]
        public FsmInt storeIndex;

        public override void Reset()
        {
            // Defaults to an empty list, which makes OnEnter store nothing until textures are
            // assigned.
            textures = new Texture[0];
            storeTexture = null;
            storeIndex = null;
        }

        public override void OnEnter()
        {
            // If the list is empty or storeTexture is not bound, neither variable is written,
            // including the optional index.
            if (textures.Length > 0 && storeTexture != null)
            {
                // The integer Random.Range excludes its upper bound, so 3 textures give an index
                // of 0, 1 or 2.
                int randomIndex = Random.Range(0, textures.Length);
                storeTexture.Value = textures[randomIndex];
                // The index variable is optional and is written only when it is bound.
                if (storeIndex != null)
                {
                    storeIndex.Value = randomIndex;
                }
            }

            Finish();
        }
    }
}
