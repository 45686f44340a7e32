using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Looks under a named child of parentObject for renderers that use a material with the given
    /// name, and assigns recoloured copies of those materials.
    /// </summary>
    [ActionCategory("ClickGame3")]
    [Tooltip("Change the color of a specified material in all child objects of a specified GameObject.")]
    public class ChangeMaterialColorForHair : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The parent GameObject.")]
        public FsmGameObject parentObject;
        
        [RequiredField]
        [Tooltip("The name of the child object to search.")]
        public FsmString childObjectName;
        
        [RequiredField]
        [Tooltip("The name of the material to change.")]
        public FsmString materialName;
        
        [RequiredField]
        [Tooltip("The new color to assign to the material.")]
        public FsmColor newColor;

        private Material[] originalMaterials;

        public override void Reset()
        {
            parentObject = null;
            childObjectName = null;
            materialName = null;
            newColor = null;
        }

        public override void OnEnter()
        {
            if (parentObject.Value != null)
            {
                // Resetting on each entry keeps arrays from a previous run from being reused.
                originalMaterials = new Material[0]; // Initialize with an empty array
                // Find matches a direct child name or a slash-separated path below the parent, not
                // any descendant by name.
                Transform childTransform = parentObject.Value.transform.Find(childObjectName.Value);
                if (childTransform != null)
                {
                    Renderer[] renderers = childTransform.GetComponentsInChildren<Renderer>(true);
                    foreach (var renderer in renderers)
                    {
                        Material[] materials = renderer.sharedMaterials;
                        int materialIndex = FindMaterialIndex(materials, materialName.Value);
                        if (materialIndex >= 0)
                        {
                            // The array is taken from the first renderer that holds a match; later
                            // matches write into that same array, by the index each one found.
                            if (originalMaterials.Length == 0)
                            {
                                originalMaterials = renderer.sharedMaterials;
                            }
                            originalMaterials[materialIndex] = new Material(materials[materialIndex]);
                            originalMaterials[materialIndex].SetColor("_Color", newColor.Value);
                        }
                        else
                        {
                            Debug.LogError("Material not found: " + materialName.Value);
                        }
                    }
                    // Every renderer under the child, including inactive ones, is given this same
                    // array, whatever material layout it had before.
                    ApplyMaterialsToChildren(childTransform.gameObject, originalMaterials);
                }
                else
                {
                    Debug.LogError("Child object not found with the specified name.");
                }
            }
            else
            {
                Debug.LogError("Parent object not specified.");
            }
            Finish();
        }

        private void ApplyMaterialsToChildren(GameObject parent, Material[] materials)
        {
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(true);
            foreach (var renderer in renderers)
            {
                renderer.sharedMaterials = materials;
            }
        }
        /// <summary>
        /// Returns the first slot whose material name equals the name exactly, or -1. Instanced
        /// materials usually carry an added suffix, so they will not match the plain name.
        /// </summary>
        private int FindMaterialIndex(Material[] materials, string materialName)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i].name.Equals(materialName))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
