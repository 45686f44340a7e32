/*
 * Picks one material at random from the materials array, applies it to a slot of the target's
 * Renderer, and stores the pick in selectedMaterial. UpdateCache resolves and caches the Renderer
 * for the owner or given GameObject. The method returns quietly when the list is empty or the
 * component is missing. Slot 0 goes through renderer.material, and any other slot is edited
 * through a copy of renderer.materials.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("Sets a Game Object's material randomly from an array of Materials.")]
    public class SetRandomMaterialWithVariable : ComponentAction<Renderer> {
        [RequiredField]
        [CheckForComponent(typeof(Renderer))]
        [Tooltip("The GameObject that the material is applied to.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The index of the material on the object.")]
        public FsmInt materialIndex;

        [Tooltip("Array of materials to randomly select from.")]
        public FsmMaterial[] materials;

        [Tooltip("Variable to store the selected material.")]
        [UIHint(UIHint.Variable)]
        public FsmMaterial selectedMaterial;

        public override void Reset() {
            gameObject = null;
            materialIndex = 0;
            materials = new FsmMaterial[3];
            selectedMaterial = null;
        }

        public override void OnEnter() {
            DoSetRandomMaterial();
            Finish();
        }

        void DoSetRandomMaterial() {
            if (materials == null) return;
            if (materials.Length == 0) return;

            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (UpdateCache(go) == false) return;

            if (renderer.material == null) {
                LogError("Missing Material!");
                return;
            }

            // Index 0 uses the single-material property; every other index needs the full array.
            if (materialIndex.Value == 0) {
                // A C# assignment expression yields the value that was assigned, so
                // selectedMaterial receives the array entry itself, not a value read back from
                // renderer.material.
                selectedMaterial.Value = renderer.material = materials[UnityEngine.Random.Range(0, materials.Length)].Value;
            } else {
                // Unity's Renderer.materials returns a new array, so the edit only reaches the
                // renderer through the assignment back at the end.
                var rendererMaterials = renderer.materials;

                // Out-of-range slots are skipped without a message. For example, a renderer with 2
                // materials and materialIndex 2 gives 2 > 2, which is false, so nothing changes
                // and selectedMaterial is left as it was.
                if (renderer.materials.Length > materialIndex.Value) {
                    selectedMaterial.Value = rendererMaterials[materialIndex.Value] = materials[UnityEngine.Random.Range(0, materials.Length)].Value;
                    renderer.materials = rendererMaterials;
                }
            }
        }
    }
}
