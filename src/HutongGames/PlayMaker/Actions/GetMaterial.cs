/*
 * Reads one material from a Renderer on the target object into an FSM variable once, then
 * finishes. The renderer is cached through UpdateCache. getSharedMaterial chooses between the
 * renderer's per-object materials and its shared ones. Index 0 goes through the single-material
 * properties, while higher indexes go through the materials arrays.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Material)]
	[Tooltip("Get a material at index on a gameObject and store it in a variable")]
	public class GetMaterial : ComponentAction<Renderer>
	{
		[RequiredField]
		[CheckForComponent(typeof(Renderer))]
		[Tooltip("The GameObject the Material is applied to.")]
		public FsmOwnerDefault gameObject;

		[Tooltip("The index of the Material in the Materials array.")]
		public FsmInt materialIndex;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the material in a variable.")]
		public FsmMaterial material;

        [Tooltip("Get the shared material of this object. NOTE: Modifying the shared material will change the appearance of all objects using this material, and change material settings that are stored in the project too.")]
        public bool getSharedMaterial;

		public override void Reset()
		{
			gameObject = null;
			material = null;
			materialIndex = 0;
            getSharedMaterial = false;
		}

		public override void OnEnter()
		{    
			DoGetMaterial();
			
			Finish();
		}
		
		void DoGetMaterial()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			// When UpdateCache reports no usable Renderer, nothing is stored and the variable
			// keeps its previous value.
			if (!UpdateCache(go))
			{
				return;
			}
			
			// Index 0 uses the single-material properties: material for the per-object material,
			// sharedMaterial for the shared one.
			if (materialIndex.Value == 0 && !getSharedMaterial)
			{
				material.Value = renderer.material;
				return;
			}
			if (materialIndex.Value == 0 && getSharedMaterial)
			{
				material.Value = renderer.sharedMaterial;
				return;
			}
			// An index at or past the array length matches none of the branches, so nothing is
			// stored; for example, with two materials, index 2 leaves the variable unchanged.
			if (!getSharedMaterial && renderer.materials.Length > materialIndex.Value)
			{
				Material[] materials = renderer.materials;
				material.Value = materials[materialIndex.Value];
				renderer.materials = materials;
				return;
			}
            if (renderer.sharedMaterials.Length > materialIndex.Value && getSharedMaterial)
            {
                Material[] materials = renderer.sharedMaterials;
                material.Value = materials[materialIndex.Value];
				renderer.sharedMaterials = materials;
                return;
            }
		}

	}
}
