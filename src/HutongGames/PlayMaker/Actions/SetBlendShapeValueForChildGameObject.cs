/*
 * Sets one blend shape weight on a SkinnedMeshRenderer found on a named child of the owner
 * GameObject, once on entering the state. If the owner, the child, the component or a valid index
 * is missing, it logs a warning and skips the write. The action finishes in every case.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Set the value of a blend shape for a child GameObject.")]
    public class SetBlendShapeValueForChildGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject containing the child object.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the child GameObject.")]
        public FsmString childName;

        [RequiredField]
        [Tooltip("The index of the blend shape to modify.")]
        public FsmInt blendShapeIndex;

        [RequiredField]
        [Tooltip("The value to set for the blend shape.")]
        public FsmFloat blendShapeValue;

        public override void Reset()
        {
            gameObject = null;
            childName = null;
            blendShapeIndex = null;
            blendShapeValue = null;
        }

        public override void OnEnter()
        {
            GameObject targetObject = Fsm.GetOwnerDefaultTarget(gameObject);

            if (targetObject != null)
            {
                // Transform.Find matches a direct child name or a slash-separated path below the
                // target. It does not search the whole hierarchy.
                Transform childTransform = targetObject.transform.Find(childName.Value);

                if (childTransform != null)
                {
                    SkinnedMeshRenderer skinnedMeshRenderer = childTransform.GetComponent<SkinnedMeshRenderer>();

                    // The index must lie between 0 and blendShapeCount minus one of the shared
                    // mesh. With a count of 3, index 3 is rejected and the warning is logged.
                    if (skinnedMeshRenderer != null && blendShapeIndex.Value >= 0 && blendShapeIndex.Value < skinnedMeshRenderer.sharedMesh.blendShapeCount)
                    {
                        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex.Value, blendShapeValue.Value);
                    }
                    else
                    {
                        Debug.LogWarning("SkinnedMeshRenderer or blend shape index not found.");
                    }
                }
                else
                {
                    Debug.LogWarning("Child GameObject not found.");
                }
            }
            else
            {
                Debug.LogWarning("Owner GameObject not found.");
            }

            // Reached on every branch, so this action never keeps the state waiting.
            Finish();
        }
    }
}
