/*
 * Counts tagged colliders that overlap the world-space bounding box of the target's Collider and
 * stores the count in storeResult. OnEnter resolves the target and its Collider, and
 * CountObjectsWithTag runs one Physics.OverlapBox query. The action finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GUI)]
    [Tooltip("Counts the number of GameObjects with a specified Tag inside a specified Collider.")]
    public class CheckColliderObjectCountInGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Collider GameObject to check inside.")]
        public FsmOwnerDefault colliderGameObject;

        [RequiredField]
        [UIHint(UIHint.Tag)]
        [Tooltip("The Tag to look for.")]
        public FsmString tag;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The variable to store the count.")]
        public FsmInt storeResult;

        private Collider collider;

        public override void Reset()
        {
            colliderGameObject = null;
            tag = "Untagged";
            storeResult = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(colliderGameObject);
            if (go != null)
            {
                collider = go.GetComponent<Collider>();
                if (collider != null)
                {
                    CountObjectsWithTag();
                }
                else
                {
                    LogError("Missing Collider component on " + go.name);
                }
            }
            else
            {
                LogError("Missing GameObject for Collider.");
            }
            // Finishes whether or not counting ran; when it did not, storeResult keeps its earlier
            // value.
            Finish();
        }

        private void CountObjectsWithTag()
        {
            // The query box is the collider's axis-aligned bounds, with extents as half-sizes and
            // no rotation. A rotated or non-box collider is therefore tested by its enclosing box
            // and may count objects outside its real shape.
            int count = 0;

            // 获取碰撞体内的所有对象
            Collider[] colliders = Physics.OverlapBox(
                collider.bounds.center,
                collider.bounds.extents,
                Quaternion.identity
            );

            // 统计带有指定标签的对象数量
            foreach (Collider col in colliders)
            {
                // Colliders are counted, not GameObjects. An object with two tagged colliders adds
                // 2, and the target's own collider adds 1 if it carries the tag.
                if (col.CompareTag(tag.Value))
                {
                    count++;
                }
            }

            // 存储结果
            storeResult.Value = count;
        }
    }
}
