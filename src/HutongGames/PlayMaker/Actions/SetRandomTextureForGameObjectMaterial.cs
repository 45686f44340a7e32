/*
 * Walks the materials on a GameObject's Renderer, looking for ones whose name equals materialName.
 * For each match it draws a random index below numberOfTextures. If that index lands on a non-null
 * slot in textures, it stores the texture, sets it as the material's main texture, and stops. The
 * action finishes in the same frame whether or not a texture was set, including when the object or
 * its Renderer is missing.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.System)]
    [Tooltip("Set a random texture for a specified material name on a specified GameObject.")]
    public class SetRandomTextureForGameObjectMaterial : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to set the material texture.")]
        public FsmOwnerDefault gameObject;
        
        [RequiredField]
        [Tooltip("The name of the material to change.")]
        public FsmString materialName;

        [RequiredField]
        [Tooltip("The textures to set.")]
        [ArrayEditor(VariableType.Texture)]
        public FsmTexture[] textures;

        [RequiredField]
        [Tooltip("The number of textures to set.")]
        public FsmInt numberOfTextures;

        [RequiredField]
        [Tooltip("Store the index of the selected texture.")]
        public FsmInt selectedTextureIndex;

        [Tooltip("Store the selected texture.")]
        public FsmTexture selectedTexture;

        public override void Reset()
        {
            gameObject = null;
            materialName = "";
            textures = null;
            numberOfTextures = 1;
            selectedTextureIndex = null;
            selectedTexture = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer == null)
            {
                Finish();
                return;
            }

            // Reading renderer.materials gives this renderer its own material instances, so the
            // change affects only this object and not others sharing the material.
            foreach (Material mat in renderer.materials)
            {
                if (mat.name == materialName.Value)
                {
                    // With int arguments Random.Range excludes the upper bound, so a
                    // numberOfTextures of 3 yields 0, 1 or 2. The index is stored even if it is
                    // rejected below.
                    selectedTextureIndex.Value = UnityEngine.Random.Range(0, numberOfTextures.Value);

                    // An index past the end of textures, or an empty slot, skips this material.
                    // The loop then tries the next material with that name and draws a new index.
                    // If no match succeeds, control reaches the final Finish.
                    if (selectedTextureIndex.Value < textures.Length && textures[selectedTextureIndex.Value] != null)
                    {
                        selectedTexture.Value = textures[selectedTextureIndex.Value].Value;
                        mat.mainTexture = selectedTexture.Value;
                        // Returning here means only the first material that receives a texture is
                        // changed.
                        Finish();
                        return;
                    }
                }
            }

            Finish();
        }
    }
}
