/*
 * Sets the alpha of the main color on chosen material slots of the target's Renderer. It runs once
 * on entry, or every frame when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("Set the alpha value for multiple materials on a GameObject.")]
    public class SetAlphaForMultiMaterial : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Materials")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The indices of the materials on the GameObject")]
        public FsmInt[] materialIndices;

        [RequiredField]
        [Tooltip("The new alpha value")]
        public FsmFloat alpha;

        [Tooltip("Repeat every frame. Useful if the value is animated.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            materialIndices = null;
            alpha = 1.0f;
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

        private void DoSetAlpha()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                return;
            }

            // Without a Renderer on the target nothing changes, and the action still finishes
            // unless everyFrame is set.
            Renderer rend = go.GetComponent<Renderer>();
            if (rend == null)
            {
                return;
            }

            Material[] mats = rend.materials;
            // Indices at or beyond the material count are skipped. A duplicated index just sets
            // the same slot again.
            foreach (var matIndex in materialIndices)
            {
                if (matIndex.Value < mats.Length)
                {
                    Color col = mats[matIndex.Value].color;
                    col.a = alpha.Value;
                    mats[matIndex.Value].color = col;
                }
            }

            // Writing the edited array back to rend.materials is what applies the new colors to
            // the renderer.
            rend.materials = mats;
        }
    }
}
