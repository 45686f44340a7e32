/*
 * Copies the alpha of one GameObject's material colour onto another's, keeping the target's red,
 * green and blue. Both objects must be set and carry a Renderer; otherwise a warning is logged and
 * the action finishes without changes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("Sets the alpha value of a material from another material's alpha value.")]
    public class SetMaterialAlphaValueCopy : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the material to copy alpha from.")]
        public FsmGameObject gameObjectA;

        [RequiredField]
        [Tooltip("The GameObject with the material to set alpha to.")]
        public FsmGameObject gameObjectB;

        private Renderer rendererA;
        private Renderer rendererB;

        public override void Reset()
        {
            gameObjectA = null;
            gameObjectB = null;
        }

        public override void OnEnter()
        {
            if (gameObjectA.Value == null || gameObjectB.Value == null)
            {
                Debug.LogWarning("GameObjects cannot be null.");
                Finish();
                return;
            }

            rendererA = gameObjectA.Value.GetComponent<Renderer>();
            rendererB = gameObjectB.Value.GetComponent<Renderer>();

            if (rendererA == null || rendererB == null)
            {
                Debug.LogWarning("Renderers not found on specified GameObjects.");
                Finish();
                return;
            }

            // AのマテリアルからAlpha値を取得
            Material matA = rendererA.material;
            Material matB = rendererB.material;

            // Bのマテリアルのカラーを更新
            matB.color = new Color(matB.color.r, matB.color.g, matB.color.b, matA.color.a);

            Finish();
        }
    }
}
