/*
 * Picks one colour at random from a fixed table held by the action and writes it to an FSM colour
 * variable, then finishes. The table is a per-instance field filled when the action object is
 * built. OnEnter reads no Renderer or material and writes only selectedColor.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("ランダムな髪の色を選択し、マテリアルのカラープロパティに設定します。")]
    public class SetRandomEyeColor : ComponentAction<Renderer>
    {
        /// <summary>
        /// This is the only output; each entry overwrites it with a newly picked colour.
        /// </summary>
        [RequiredField]
        [Tooltip("選ばれたランダムな色を格納する変数")]
        public FsmColor selectedColor;

        /// <summary>
        /// Clears only the output variable; the colour table comes from a field initializer and
        /// Reset does not change it.
        /// </summary>
        public override void Reset()
        {
            selectedColor = null;
        }

        public override void OnEnter()
        {
            // The initializer fills the table, so this check passes. It keeps the lookup below
            // from running on an empty array, where Range(0, 0) would give 0 and colors[0] would
            // throw.
            if (colors.Length > 0)
            {

                // カラー配列からランダムに色を選択
                int randomIndex = UnityEngine.Random.Range(0, colors.Length);
                // Colours built from three components have an alpha of 1, so the stored colour is
                // always opaque.
                selectedColor.Value = colors[randomIndex];

            }

            Finish();
        }

        /// <summary>
        /// Every index has the same chance of being drawn, so a colour listed more than once, such
        /// as (0.855, 0.647, 0.125), comes up more often than one listed once.
        /// </summary>
        private Color[] colors = new Color[]
        {
            new Color(1f, 0.149f, 0f), new Color(1f, 0.271f, 0.208f), new Color(1f, 0.412f, 0.706f), new Color(1f, 0.714f, 0.757f), new Color(1f, 0.388f, 0.278f),
            new Color(0.871f, 0.376f, 0.286f), new Color(0.698f, 0.133f, 0.133f), new Color(0.502f, 0f, 0f), new Color(0.863f, 0.078f, 0.235f), new Color(0.698f, 0.133f, 0.133f),
            new Color(1f, 1f, 0f), new Color(1f, 0.843f, 0f), new Color(0.855f, 0.647f, 0.125f), new Color(0.804f, 0.698f, 0.196f), new Color(1f, 1f, 0.878f),
            new Color(1f, 0.98f, 0.804f), new Color(0.992f, 0.961f, 0.702f), new Color(0.855f, 0.647f, 0.125f), new Color(0.941f, 0.902f, 0.549f), new Color(0.961f, 0.871f, 0.702f),
            new Color(0f, 1f, 0f), new Color(0f, 0.502f, 0f), new Color(0.184f, 0.31f, 0.184f), new Color(0.498f, 1f, 0f), new Color(0.196f, 0.804f, 0.196f),
            new Color(0.18f, 0.545f, 0.341f), new Color(0.482f, 0.988f, 0.502f), new Color(0.564f, 0.933f, 0.565f), new Color(0.329f, 1f, 0.623f), new Color(0f, 0f, 1f),
            new Color(0f, 0f, 0.502f), new Color(0f, 0.749f, 1f), new Color(0.529f, 0.808f, 0.922f), new Color(0.678f, 0.847f, 0.902f), new Color(0f, 1f, 1f),
            new Color(0.18f, 0.545f, 0.341f), new Color(0f, 0.502f, 0.502f), new Color(0.502f, 0.502f, 1f), new Color(0.31f, 0.749f, 1f), new Color(0.5f, 0f, 0.5f),
            new Color(0.58f, 0f, 0.827f), new Color(1f, 0.412f, 0.706f), new Color(1f, 0.714f, 0.757f), new Color(0.545f, 0.271f, 0.514f), new Color(0.871f, 0.58f, 0.69f),
            new Color(0.502f, 0f, 0.502f), new Color(0.58f, 0f, 0.827f), new Color(0.937f, 0.51f, 0.937f), new Color(0.871f, 0.49f, 0.862f), new Color(1f, 0.5f, 0f),
            new Color(1f, 0.647f, 0f), new Color(1f, 0.498f, 0.314f), new Color(1f, 0.627f, 0.478f), new Color(0.855f, 0.647f, 0.125f), new Color(1f, 0.843f, 0f),
            new Color(1f, 0.961f, 0.659f), new Color(0.933f, 0.91f, 0.667f), new Color(0.855f, 0.827f, 0.667f), new Color(0.667f, 0.604f, 0.404f), new Color(1f, 1f, 0f),
            new Color(1f, 1f, 0.502f), new Color(1f, 0.843f, 0f), new Color(1f, 0.843f, 0.706f), new Color(0.933f, 0.91f, 0.667f), new Color(0.824f, 0.706f, 0.549f),
            new Color(0.824f, 0.706f, 0.549f), new Color(0.933f, 0.91f, 0.667f), new Color(0.98f, 0.922f, 0.843f), new Color(0.855f, 0.647f, 0.125f), new Color(0.545f, 0.271f, 0.075f),
            new Color(0.282f, 0.239f, 0.545f), new Color(0.36f, 0.2f, 0.09f), new Color(0.627f, 0.322f, 0.176f), new Color(0.627f, 0.322f, 0.176f), new Color(0.545f, 0.271f, 0.075f),
            new Color(0.824f, 0.706f, 0.549f), new Color(0.627f, 0.322f, 0.176f), new Color(0.502f, 0.251f, 0f), new Color(0.557f, 0.271f, 0.082f), new Color(1f, 0.502f, 0.502f),
            new Color(1f, 0.753f, 0.796f), new Color(1f, 0.388f, 0.278f), new Color(1f, 0.412f, 0.706f), new Color(0.871f, 0.49f, 0.753f), new Color(1f, 0.714f, 0.757f),
            new Color(1f, 0.411f, 0.705f), new Color(0.969f, 0.498f, 0.745f), new Color(0.871f, 0.62f, 0.62f), new Color(0.973f, 0.855f, 0.957f), new Color(0f, 1f, 1f),
            new Color(0.878f, 1f, 1f), new Color(0f, 0.749f, 1f), new Color(0.498f, 1f, 0.831f), new Color(0.529f, 0.808f, 0.922f), new Color(0.678f, 1f, 0.184f),
            new Color(0.392f, 0.584f, 0.929f), new Color(0.118f, 0.565f, 1f), new Color(0f, 0.498f, 1f), new Color(0f, 0.749f, 0.71f)
        };
    }
}
