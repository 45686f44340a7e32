/*
 * Sets one alpha on every material of a Renderer except those named in an exclusion list. Each
 * material from renderer.materials is checked against every exclusion name. A material that
 * matches none of them gets its "_Color" alpha replaced, and the array is then assigned back. With
 * materials "Skin (Instance)" and "Eye (Instance)" and the list {"Eye"}, only Skin changes. An
 * empty list, which is the Reset default, changes every material.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Set the alpha value for a specific material on a GameObject, excluding specified materials.")]
    public class SetAlphaForMaterialNameGameObjectExclusion : FsmStateAction
    {
        [RequiredField]
        [Tooltip("マテリアルを持つGameObject")]
        public FsmOwnerDefault gameObject;

        /// <summary>
        /// Holds the names of materials to leave unchanged; an entry that matches no material has
        /// no effect.
        /// </summary>
        [Tooltip("アルファ変更から除外するGameObjectのマテリアル名の配列。")]
        public FsmString[] excludeMaterialNames;

        [RequiredField]
        [Tooltip("The new alpha value")]
        public FsmFloat alpha;

        [Tooltip("Repeat every frame. Useful if the value is animated.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            excludeMaterialNames = new FsmString[0];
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

            // 全てのマテリアルをループして、除外リストにないマテリアルにのみ処理を適用する
            foreach (var material in materials)
            {
                // Reset for each material, so an exclusion never carries over to the next one.
                bool excludeMaterial = false;

                foreach (var excludeName in excludeMaterialNames)
                {
                    // Names must match exactly and case-sensitively, with or without the
                    // " (Instance)" suffix of renderer.materials; the first match is enough to
                    // exclude a material.
                    if (material.name == excludeName.Value || material.name == excludeName.Value + " (Instance)")
                    {
                        excludeMaterial = true;
                        break;
                    }
                }

                if (!excludeMaterial)
                {
                    // Only the alpha channel of "_Color" changes; red, green and blue keep their
                    // values.
                    Color color = material.GetColor("_Color");
                    color.a = alpha.Value;
                    material.SetColor("_Color", color);
                }
            }

            // Update the materials on the renderer
            renderer.materials = materials;
        }
    }
}
