/*
 * Draws one color at random from a fixed list of 54 RGB values and writes it to the FSM color
 * variable selectedColor. This happens once in OnEnter, after which the action finishes. No
 * Renderer or material is touched here, so the caller must apply the color. The list is weighted
 * by repetition: pure white (1, 1, 1) fills the first nine slots.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("ランダムな肌の色を選択し、マテリアルのカラープロパティに設定します。")]
    public class SetRandomSkinColor : ComponentAction<Renderer> {
        /// <summary>
        /// This is the only output. It is overwritten on every entry to the state.
        /// </summary>
        [RequiredField]
        [Tooltip("選ばれたランダムな色を格納する変数")]
        public FsmColor selectedColor;

        /// <summary>
        /// Only the output binding is cleared; the color list is a field initializer and is not
        /// reset.
        /// </summary>
        public override void Reset() {
            selectedColor = null;
        }

        public override void OnEnter() {
            if (colors.Length > 0) {
                // The integer Random.Range excludes its upper bound, giving 0 through 53. Any
                // index from 0 to 8 returns (1, 1, 1), so white is chosen with probability 9/54 =
                // 1/6.
                int randomIndex = Random.Range(0, colors.Length);
                // The three-argument Color constructor gave every entry alpha 1, so only the RGB
                // channels vary.
                selectedColor.Value = colors[randomIndex];
            }

            Finish();
        }

        /// <summary>
        /// After the nine white entries come 17 values that step down from 0.992 to 0.872 in the
        /// red channel. Next are 15 values grouped by red channel (0.98, 0.976, 0.972, 0.968). The
        /// list ends with 13 values whose red channel drops by 0.004 per step, from 0.894 to 0.846.
        /// </summary>
        private Color[] colors = new Color[] {
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(1f, 1f, 1f),
            new Color(0.992f, 0.991f, 0.989f),
            new Color(0.984f, 0.982f, 0.978f),
            new Color(0.977f, 0.973f, 0.967f),
            new Color(0.969f, 0.964f, 0.955f),
            new Color(0.962f, 0.955f, 0.943f),
            new Color(0.954f, 0.945f, 0.93f),
            new Color(0.947f, 0.935f, 0.917f),
            new Color(0.939f, 0.925f, 0.905f),
            new Color(0.932f, 0.916f, 0.892f),
            new Color(0.924f, 0.906f, 0.879f),
            new Color(0.917f, 0.896f, 0.867f),
            new Color(0.909f, 0.887f, 0.854f),
            new Color(0.902f, 0.877f, 0.841f),
            new Color(0.894f, 0.867f, 0.829f),
            new Color(0.887f, 0.857f, 0.816f),
            new Color(0.879f, 0.848f, 0.803f),
            new Color(0.872f, 0.838f, 0.791f),
            new Color(0.98f, 0.976f, 0.968f),
            new Color(0.98f, 0.976f, 0.972f),
            new Color(0.98f, 0.976f, 0.976f),
            new Color(0.98f, 0.976f, 0.98f),
            new Color(0.976f, 0.972f, 0.964f),
            new Color(0.976f, 0.972f, 0.968f),
            new Color(0.976f, 0.972f, 0.972f),
            new Color(0.976f, 0.972f, 0.976f),
            new Color(0.972f, 0.968f, 0.96f),
            new Color(0.972f, 0.968f, 0.964f),
            new Color(0.972f, 0.968f, 0.968f),
            new Color(0.972f, 0.968f, 0.972f),
            new Color(0.968f, 0.964f, 0.956f),
            new Color(0.968f, 0.964f, 0.96f),
            new Color(0.968f, 0.964f, 0.964f),
            new Color(0.894f, 0.686f, 0.545f),
            new Color(0.89f, 0.678f, 0.537f),
            new Color(0.886f, 0.671f, 0.529f),
            new Color(0.882f, 0.663f, 0.521f),
            new Color(0.878f, 0.655f, 0.513f),
            new Color(0.874f, 0.647f, 0.505f),
            new Color(0.87f, 0.639f, 0.498f),
            new Color(0.866f, 0.631f, 0.49f),
            new Color(0.862f, 0.623f, 0.482f),
            new Color(0.858f, 0.615f, 0.474f),
            new Color(0.854f, 0.607f, 0.466f),
            new Color(0.85f, 0.6f, 0.458f),
            new Color(0.846f, 0.592f, 0.45f)
        };
    }
}
