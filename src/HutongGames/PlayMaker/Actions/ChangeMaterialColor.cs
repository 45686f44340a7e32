using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Replaces one material slot on a Renderer with a recoloured copy, so the shared asset and
    /// other renderers using it keep their colour; the slots are put back when the state exits.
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
        private Renderer targetRenderer;
        private Material materialCopy;
        public override void Reset()
        {
            gameObject = null;
            childObjectName = null;
            materialIndex = null;
            newColor = null;
        }

        public override void OnEnter()
        {
            // Resetting on each entry keeps a failed entry from restoring an earlier run's materials.
            originalMaterials = new Material[0];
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
                            // sharedMaterials returns a new array each time: this one keeps the
                            // slots as they were for OnExit, and materials is assigned back below.
                            originalMaterials = renderer.sharedMaterials;
                            materials[materialIndex.Value] = materialCopy = new Material(originalMaterials[materialIndex.Value]);
                            // Only the "_Color" property is set; shaders whose main colour uses
                            // another property name will not change.
                            materials[materialIndex.Value].SetColor("_Color", newColor.Value);
                            renderer.sharedMaterials = materials;
                            targetRenderer = renderer;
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
            // put back.
            if (originalMaterials.Length > 0)
            {
                // Puts the slots back on the renderer that OnEnter changed (the named child's, if
                // one was given) and releases the copy made there.
                if (targetRenderer != null)
                {
                    targetRenderer.sharedMaterials = originalMaterials;
                }
                Object.Destroy(materialCopy);
            }
        }
    }
}
