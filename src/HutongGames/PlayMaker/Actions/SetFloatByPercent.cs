/*
 * Stores a percentage of a base float in a result variable, once on entry or every frame with
 * everyFrame. The percent is clamped at both ends. 0 or below stores 0, and 100 or above stores
 * the base value unchanged, so the result never exceeds the base in size.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("指定したfloat変数の割合を取得し、結果を格納します。割合が0の場合は0、100の場合は判定用の数値そのままを格納します。")]
    public class SetFloatByPercent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("判定用のfloat変数 (基準となる値)")]
        public FsmFloat baseFloat;

        [RequiredField]
        [Tooltip("割合 (0～100)")]
        public FsmFloat percent;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("計算結果を格納するfloat変数")]
        public FsmFloat result;

        [Tooltip("毎フレーム実行するかどうか")]
        public bool everyFrame;

        public override void Reset()
        {
            baseFloat = null;
            percent = 0f;
            result = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoCalculate();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoCalculate();
        }

        private void DoCalculate()
        {
            // 割合が0の場合は0、100の場合は判定用の値
            if (percent.Value <= 0f)
            {
                // Negative percents land here too, so they give 0 rather than a sign-flipped
                // value.
                result.Value = 0f;
                return;
            }
            // Example: percent 150 with base 80 stores 80, not 120. Between the ends, base 80 and
            // percent 25 give 80 × 0.25 = 20.
            if (percent.Value >= 100f)
            {
                result.Value = baseFloat.Value;
                return;
            }

            // 中間値 (割合のパーセンテージで算出)
            result.Value = baseFloat.Value * (percent.Value / 100f);
        }
    }
}
