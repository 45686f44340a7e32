/*
 * Recolours one named material on every renderer under a named child of parentObject, working on
 * copies so the shared material asset itself is not modified. OnEnter finds the child and walks
 * its renderers, using FindMaterialIndex to locate the first slot whose material name matches,
 * then swaps in a recoloured copy. The copies list remembers each copy it has made, so a repeat
 * entry can destroy the one it replaces. The action finishes in the same frame and does not put
 * the original materials back on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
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

        /// <summary>
        /// Holds the copies this action has made across entries. A material is destroyed only when
        /// it is found here, so a shared asset is never destroyed by this action.
        /// </summary>
        private readonly List<Material> copies = new List<Material>();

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
                // Transform.Find searches below the parent by name or slash-separated path, not
                // the whole scene.
                Transform childTransform = parentObject.Value.transform.Find(childObjectName.Value);
                if (childTransform != null)
                {
                    // Passing true includes inactive renderers, and the child's own renderer is
                    // included along with its descendants'.
                    Renderer[] renderers = childTransform.GetComponentsInChildren<Renderer>(true);
                    foreach (var renderer in renderers)
                    {
                        Material[] materials = renderer.sharedMaterials;
                        // Only the first matching slot on each renderer is changed.
                        int materialIndex = FindMaterialIndex(materials, materialName.Value);
                        if (materialIndex >= 0)
                        {
                            // Each renderer that holds a match gets its own array back with only that
                            // slot replaced; a copy made by an earlier entry is released.
                            Material[] recolouredMaterials = renderer.sharedMaterials;
                            recolouredMaterials[materialIndex] = new Material(materials[materialIndex]);
                            recolouredMaterials[materialIndex].SetColor("_Color", newColor.Value);
                            renderer.sharedMaterials = recolouredMaterials;
                            // Remove succeeds only when the slot still held a copy made by an
                            // earlier entry that matched materialName again. That copy is
                            // destroyed and the new one is tracked in its place.
                            if (copies.Remove(materials[materialIndex])) Object.Destroy(materials[materialIndex]);
                            copies.Add(recolouredMaterials[materialIndex]);
                        }
                        else
                        {
                            // Logged once for each renderer without a match, so a child with
                            // several renderers can log several times even when others were
                            // recoloured.
                            Debug.LogError("Material not found: " + materialName.Value);
                        }
                    }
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

        private int FindMaterialIndex(Material[] materials, string materialName)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                // The comparison is exact and case-sensitive on Material.name; -1 tells the caller
                // no slot matched.
                if (materials[i].name.Equals(materialName))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
