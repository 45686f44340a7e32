/*
 * Sets the maximum speed of a Cinemachine FreeLook camera's Y and X axes, once on entering the
 * state or each frame while everyFrame is set. Each call looks up the target and component afresh.
 * A missing target is ignored, and a missing component logs an error without writing anything.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Sets the Aim Speed values for the Y Axis and X Axis of a Cinemachine FreeLook camera.")]
    public class SetCinemachineFreeLookAimSpeed : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineFreeLook))]
        [Tooltip("The GameObject with the Cinemachine FreeLook camera.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The Aim Speed value for the Y Axis.")]
        public FsmFloat aimSpeedY;

        [Tooltip("The Aim Speed value for the X Axis.")]
        public FsmFloat aimSpeedX;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        /// <summary>
        /// Reassigned on every DoSetAimSpeed call and not read anywhere else.
        /// </summary>
        private CinemachineFreeLook freeLookCam;

        public override void Reset()
        {
            gameObject = null;
            aimSpeedY = 0f;
            aimSpeedX = 0f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoSetAimSpeed();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Updates repeat the write only when everyFrame is set.
            if (everyFrame)
            {
                DoSetAimSpeed();
            }
        }

        private void DoSetAimSpeed()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            
            if (go == null)
            {
                return;
            }

            freeLookCam = go.GetComponent<CinemachineFreeLook>();
            
            if (freeLookCam == null)
            {
                LogError("Missing CinemachineFreeLook component");
                return;
            }

            // Y sets the FreeLook's vertical axis and X its horizontal axis. The values go
            // straight into m_MaxSpeed with no clamping or range check, so the Reset defaults of 0
            // are written as they are.
            freeLookCam.m_YAxis.m_MaxSpeed = aimSpeedY.Value;
            freeLookCam.m_XAxis.m_MaxSpeed = aimSpeedX.Value;
        }
    }
}
