/*
 * Sets the alpha of one material, picked by index, on the Renderer of the owner or of a chosen
 * GameObject, either once or every frame. Reading renderer.materials gives this renderer's own
 * material instances, so the change leaves the shared material assets alone. The edited array is
 * then assigned back.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Set the alpha value for a material.")]
    public class SetAlphaForMaterial : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Material")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The index of the material on the GameObject")]
        public FsmInt materialIndex;

        [RequiredField]
        [Tooltip("The new alpha value")]
        public FsmFloat alpha;

        [Tooltip("Repeat every frame. Useful if the value is animated.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            materialIndex = null;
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
            // Only the upper bound is checked: with two materials, an index of 2 or more returns
            // without any change.
            if (renderer == null || renderer.materials.Length <= materialIndex.Value)
            {
                return;
            }

            // Create a new array of materials
            Material[] materials = renderer.materials;

            // ターゲットのマテリアルの色を取得し、アルファ値を設定
            Color color = materials[materialIndex.Value].color;
            // Color is a struct, so the changed copy has to be written back to the material.
            color.a = alpha.Value;
            materials[materialIndex.Value].color = color;

            // マテリアルの配列を再設定
            renderer.materials = materials;
        }
    }
}
