using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Replaces one material slot on a Renderer with a copy using newTexture as its main texture,
    /// leaving the shared asset unchanged.
    /// </summary>
    [ActionCategory("ClickGame3")]
    [Tooltip("Change the texture of a specified material in a Skinned Mesh Renderer component.")]
    public class ChangeMaterialTexture : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject containing the Skinned Mesh Renderer component.")]
        public FsmOwnerDefault gameObject;
        
        [Tooltip("The name of the child object containing the Skinned Mesh Renderer component.")]
        public FsmString childObjectName;
        
        [RequiredField]
        [Tooltip("The index of the material in the Skinned Mesh Renderer's materials array.")]
        public FsmInt materialIndex;
        
        [RequiredField]
        [Tooltip("The new texture to assign to the material.")]
        public FsmTexture newTexture;

        private Material[] originalMaterials = new Material[0];

        public override void Reset()
        {
            gameObject = null;
            childObjectName = null;
            materialIndex = null;
            newTexture = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                Transform targetTransform;
                // Without a child name the renderer is taken from the target object itself; Find
                // only matches a path below it.
                if (!childObjectName.IsNone && !string.IsNullOrEmpty(childObjectName.Value))
                {
                    targetTransform = go.transform.Find(childObjectName.Value);
                }
                else
                {
                    targetTransform = go.transform;
                }

                if (targetTransform != null)
                {
                    Renderer renderer = targetTransform.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        Material[] materials = renderer.sharedMaterials;
                        if (materialIndex.Value >= 0 && materialIndex.Value < materials.Length)
                        {
                            // sharedMaterials returns a new array, so the slot change takes effect
                            // only when the array is assigned back below.
                            originalMaterials = renderer.sharedMaterials;
                            originalMaterials[materialIndex.Value] = new Material(materials[materialIndex.Value]);
                            // mainTexture maps to the shader's main texture property; a null
                            // texture clears it.
                            originalMaterials[materialIndex.Value].mainTexture = newTexture.Value;
                            renderer.sharedMaterials = originalMaterials;
                        }
                        else
                        {
                            Debug.LogError("Material index is out of range.");
                        }
                    }
                    else
                    {
                        Debug.LogError("Renderer component not found on the specified child object.");
                    }
                }
                else
                {
                    Debug.LogError("Child object not found with the specified name.");
                }
            }
            else
            {
                Debug.LogError("Game object not found.");
            }
            Finish();
        }

        public override void OnExit()
        {
            // An empty array means no texture was swapped on entry, so the renderer is left alone.
            if (originalMaterials.Length > 0)
            {
                // This reads the renderer from the target object itself, not from the named child
                // used in OnEnter.
                var renderer = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<Renderer>();
                if (renderer != null)
                {
                    renderer.sharedMaterials = originalMaterials;
                }
            }
        }
    }
}
