/*
 * Finds which of several vectors lies closest to a base vector by straight-line distance, and
 * writes that vector and its array index to two variables before finishing.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class Vector3CompareForMulti : FsmStateAction
    {
        [RequiredField]
        public FsmVector3 baseVector3;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector3[] targetVectors;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector3 closestVector3;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmInt closestIndex;

        public override void Reset()
        {
            baseVector3 = null;
            targetVectors = null;
            closestVector3 = null;
            closestIndex = null;
        }

        public override void OnEnter()
        {
            // 入力チェック
            if (baseVector3 == null || targetVectors == null || targetVectors.Length == 0 || closestVector3 == null || closestIndex == null)
            {
                Finish();
                return;
            }

            // 初期化
            float minDistance = Mathf.Infinity;
            Vector3 closestVector = Vector3.zero;
            // The -1 remains only if no distance beats infinity, which a non-empty array of finite
            // vectors never allows.
            int closestIndexValue = -1;

            // 最も近いVector3を見つける
            for (int i = 0; i < targetVectors.Length; i++)
            {
                float distance = Vector3.Distance(baseVector3.Value, targetVectors[i].Value);
                // Strict < keeps the first of equally distant vectors. From (0,0,0), the targets
                // (3,4,0), (1,0,0) and (0,1,0) are at 5, 1 and 1, so index 1 wins.
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestVector = targetVectors[i].Value;
                    closestIndexValue = i;
                }
            }

            // 結果を保存
            closestVector3.Value = closestVector;
            closestIndex.Value = closestIndexValue;

            Finish();
        }
    }
}
