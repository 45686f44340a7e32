using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Set the alpha value for a specific material on a GameObject.")]
    public class SetAlphaForMaterialNameGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Materials")]
        public FsmOwnerDefault gameObject;

        [Tooltip("An array of Material names on the GameObject")]
        public FsmString[] materialNames;

        [RequiredField]
        [Tooltip("The new alpha value")]
        public FsmFloat alpha;

        [Tooltip("Repeat every frame. Useful if the value is animated.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            materialNames = new FsmString[0];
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

            // Works on this renderer's own material instances; the edited array is assigned back
            // after the loops.
            Material[] materials = renderer.materials;

            // Loop over the provided material names
            foreach (var materialName in materialNames)
            {
                // Find the material with the corresponding name
                for (int i = 0; i < materials.Length; i++)
                {
                    // Matching is an exact, case-sensitive comparison against each material name
                    // as returned by renderer.materials, with or without the " (Instance)" suffix
                    // those copies carry. Every material with a matching name is changed, not only
                    // the first, and a name with no match changes nothing.
                    if (materials[i].name == materialName.Value || materials[i].name == materialName.Value + " (Instance)")
                    {
                        // Goes through the _Color shader property by name.
                        Color color = materials[i].GetColor("_Color");
                        color.a = alpha.Value;
                        materials[i].SetColor("_Color", color);
                    }
                }
            }

            // Update the materials on the renderer
            renderer.materials = materials;
        }
    }
}
