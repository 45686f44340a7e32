/*
 * Turns a GameObject gradually toward a target object. OnEnter caches both transforms. Each pass
 * then slerps the current rotation toward one that faces the target, using a fraction of
 * rotateSpeed × frame time. With everyFrame off, it turns one step and finishes. With everyFrame
 * on, it keeps turning every frame and never finishes on its own.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Smoothly rotate a GameObject to look at a target GameObject.")]
    public class SmoothLookAtGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to rotate.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The target GameObject to look at.")]
        public FsmGameObject targetObject;

        [Tooltip("The speed at which to rotate.")]
        public FsmFloat rotateSpeed;

        [Tooltip("Whether to perform the action every frame.")]
        public bool everyFrame;

        private GameObject go;
        /// <summary>
        /// Cached once in OnEnter and reused by every pass.
        /// </summary>
        private Transform goTransform;
        private Transform targetTransform;

        public override void Reset()
        {
            gameObject = null;
            targetObject = null;
            rotateSpeed = 5f;
            everyFrame = true;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            goTransform = go.transform;
            // The target is read only on entry. Pointing targetObject at a different object later
            // has no effect until the state is entered again.
            targetTransform = targetObject.Value != null ? targetObject.Value.transform : null;

            if (!everyFrame)
            {
                DoSmoothLookAt();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSmoothLookAt();
        }

        private void DoSmoothLookAt()
        {
            // With no target set, the action keeps running but never rotates.
            if (goTransform == null || targetTransform == null)
            {
                return;
            }

            Vector3 direction = targetTransform.position - goTransform.position;
            // When both objects share a position there is no direction to face, so the rotation is
            // left as it is.
            if (direction != Vector3.zero)
            {
                Quaternion lookRotation = Quaternion.LookRotation(direction);
                // At speed 5 and 0.02 seconds per frame, t is 0.1, so each frame covers 10% of the
                // remaining angle and the turn eases out. Slerp clamps t, so t ≥ 1 snaps straight
                // to the target.
                goTransform.rotation = Quaternion.Slerp(goTransform.rotation, lookRotation, rotateSpeed.Value * Time.deltaTime);
            }
        }
    }
}
