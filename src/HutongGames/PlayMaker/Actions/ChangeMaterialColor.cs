using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Replaces one material slot on a Renderer with a recoloured copy, so the shared asset and
    /// other renderers using it keep their colour.
    /// </summary>
    [ActionCategory("ClickGame3")]
    [Tooltip("Change the color of a specified material in a Skinned Mesh Renderer component.")]
    public class ChangeMaterialColor : FsmStateAction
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
        [Tooltip("The new color to assign to the material.")]
        public FsmColor newColor;

        private Material[] originalMaterials = new Material[0];
        public override void Reset()
        {
            gameObject = null;
            childObjectName = null;
            materialIndex = null;
            newColor = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                Transform targetTransform;
                // Without a child name the renderer is taken from the target object itself; Find
                // only matches a direct path below it.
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
                            // sharedMaterials returns a new array, so editing this array changes
                            // nothing until it is assigned back below.
                            originalMaterials = renderer.sharedMaterials;
                            originalMaterials[materialIndex.Value] = new Material(materials[materialIndex.Value]);
                            // Only the "_Color" property is set; shaders whose main colour uses
                            // another property name will not change.
                            originalMaterials[materialIndex.Value].SetColor("_Color", newColor.Value);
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
            // An empty array means OnEnter never swapped a material, so there is nothing to
            // reassign.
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
