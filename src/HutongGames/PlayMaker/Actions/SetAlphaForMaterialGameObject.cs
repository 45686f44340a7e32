/*
 * Applies one alpha value to several materials of a Renderer, chosen by index, through the
 * "_Color" shader property. Indexes outside 0 to count minus one are skipped rather than failing,
 * so with three materials the list {0, 2, 5} changes only materials 0 and 2. Duplicate indexes
 * just set the same value again. An empty list, which is the Reset default, changes nothing,
 * though the materials array is still read and assigned back.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Set the alpha value for a specific material on a GameObject.")]
    public class SetAlphaForMaterialGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Materials")]
        public FsmOwnerDefault gameObject;

        [Tooltip("An array of Material indexes on the GameObject")]
        public FsmInt[] materialIndexes;

        [RequiredField]
        [Tooltip("The new alpha value")]
        public FsmFloat alpha;

        [Tooltip("Repeat every frame. Useful if the value is animated.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            materialIndexes = new FsmInt[0]; // Initialize with an empty array
            alpha = 1f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoSetAlpha();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetAlpha();
        }

        void DoSetAlpha()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                return;
            }

            var renderer = go.GetComponent<Renderer>();
            if (renderer == null)
            {
                return;
            }

            Material[] materials = renderer.materials;

            // Apply the alpha value to each material index in the array
            foreach (var index in materialIndexes)
            {
                if (index.Value >= 0 && index.Value < materials.Length)
                {
                    // Reads and writes "_Color" by name rather than through Material.color, and
                    // only the alpha channel changes.
                    Color color = materials[index.Value].GetColor("_Color");
                    color.a = alpha.Value;
                    materials[index.Value].SetColor("_Color", color);
                }
            }

            // Update the materials on the renderer
            renderer.materials = materials;
        }
    }
}
