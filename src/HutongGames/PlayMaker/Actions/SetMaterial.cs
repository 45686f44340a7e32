/*
 * Puts a material into one slot of a Renderer on the target object once on entry, then finishes.
 * Slot 0 goes through the renderer's single material property. Higher slots replace one entry of
 * the materials array.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Material)]
	[Tooltip("Sets the material on a Game Object.")]
	public class SetMaterial : ComponentAction<Renderer>
	{	
		[RequiredField]
        [CheckForComponent(typeof(Renderer))]
        [Tooltip("A Game Object with a Renderer component.")]
		public FsmOwnerDefault gameObject;

        [Tooltip("The index of the material on the object.")]
        public FsmInt materialIndex;

        [RequiredField]
        [Tooltip("The material to apply.")]
        public FsmMaterial material;
        
		public override void Reset()
		{
			gameObject = null;
			material = null;
			materialIndex = 0;
		}

		public override void OnEnter()
		{			
			DoSetMaterial();
			
			Finish();
		}
	
		void DoSetMaterial()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// Without a usable Renderer from UpdateCache, nothing changes.
			if (!UpdateCache(go))
			{
				return;
			}
			
			if (materialIndex.Value == 0)
            {
                renderer.material = material.Value;
                return;
            }

            // support material array
		
			if (renderer.materials.Length > materialIndex.Value)
			{
				// Unity returns a copy of the materials array, so the slot is changed in that copy
				// and the whole array is assigned back. An index at or past the length changes
				// nothing.
				Material[] materials = renderer.materials;
				materials[materialIndex.Value] = material.Value;
				renderer.materials = materials;
			}
		}
	}
}
