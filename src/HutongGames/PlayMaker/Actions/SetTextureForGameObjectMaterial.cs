/*
 * Finds the first material on a GameObject's Renderer whose name starts with materialName and sets
 * its main texture to newTexture. This runs once in OnEnter. A missing GameObject returns
 * silently, while a missing Renderer or an unmatched name logs an error.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("Sets the texture of a specified material on a GameObject.")]
    public class SetTextureForGameObjectMaterial : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that has the material.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the material.")]
        public FsmString materialName;

        [RequiredField]
        [Tooltip("The new texture to set.")]
        public FsmTexture newTexture;

        public override void Reset()
        {
            gameObject = null;
            materialName = null;
            newTexture = null;
        }

        public override void OnEnter()
        {
            DoSetTexture();
            Finish();
        }

        private void DoSetTexture()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                return;
            }

            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer == null)
            {
                LogError("Missing Renderer component on " + go.name);
                return;
            }

            // The array holds references to the renderer's own material objects, so changing a
            // material's texture takes effect without assigning the array back.
            Material[] materials = renderer.materials;
            foreach (Material mat in materials)
            {
                // A prefix match accepts names with a suffix, such as Unity's " (Instance)" on
                // instantiated materials. It also means "Wood" would match "Wood2", and the first
                // matching slot wins.
                if (mat.name.StartsWith(materialName.Value))
                {
                    mat.mainTexture = newTexture.Value;
                    // Only the first match is changed; later materials with the same prefix are
                    // left as they were.
                    return;
                }
            }

            LogError("Material with name " + materialName.Value + " not found on " + go.name);
        }
    }
}
