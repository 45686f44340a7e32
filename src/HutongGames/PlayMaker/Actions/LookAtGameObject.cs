/*
 * Turns a GameObject to face a target GameObject, once or every frame. Any Euler axis that is
 * locked keeps its previous angle.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Makes a GameObject look at another GameObject with the option to lock rotation on specific axes.")]
    public class LookAtGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that will look at the target.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The target GameObject to look at.")]
        public FsmGameObject targetGameObject;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        [Tooltip("Lock rotation on the X axis.")]
        public FsmBool lockX;

        [Tooltip("Lock rotation on the Y axis.")]
        public FsmBool lockY;

        [Tooltip("Lock rotation on the Z axis.")]
        public FsmBool lockZ;

        public override void Reset()
        {
            gameObject = null;
            targetGameObject = null;
            everyFrame = false;
            lockX = false;
            lockY = false;
            lockZ = false;
        }

        public override void OnEnter()
        {
            DoLookAt();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoLookAt();
        }

        private void DoLookAt()
        {
            // If the owner or the target is missing, the call returns without rotating. With
            // everyFrame set, it tries again next frame.
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                return;
            }

            var target = targetGameObject.Value;
            if (target == null)
            {
                return;
            }

            // The angles are saved before LookAt overwrites the rotation, so locked axes can be
            // put back afterwards.
            Vector3 currentEulerAngles = go.transform.eulerAngles;
            go.transform.LookAt(target.transform);
            Vector3 newEulerAngles = go.transform.eulerAngles;

            // Each locked axis takes back its old angle, and the other axes keep LookAt's result.
            // For example, with lockX set, a rotation of (10, 0, 0) that LookAt turns into (30,
            // 90, 0) ends as (10, 90, 0). The object turns to the side but keeps its pitch.
            if (lockX.Value)
            {
                newEulerAngles.x = currentEulerAngles.x;
            }

            if (lockY.Value)
            {
                newEulerAngles.y = currentEulerAngles.y;
            }

            if (lockZ.Value)
            {
                newEulerAngles.z = currentEulerAngles.z;
            }

            // Writing eulerAngles once applies all three axes together.
            go.transform.eulerAngles = newEulerAngles;
        }
    }
}
