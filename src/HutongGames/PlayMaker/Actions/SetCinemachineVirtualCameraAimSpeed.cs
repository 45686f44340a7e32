/*
 * Sets the maximum speed of the vertical and horizontal axes of the POV aim stage on a Cinemachine
 * virtual camera. This happens once on entering the state, or each frame while everyFrame is set.
 * Each call resolves the GameObject, then the virtual camera, then its POV component, and stops at
 * the first one that is missing.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Sets the Aim Speed values for the Y Axis and X Axis of a Cinemachine Virtual Camera.")]
    public class SetCinemachineVirtualCameraAimSpeed : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineVirtualCamera))]
        [Tooltip("The GameObject with the Cinemachine Virtual Camera.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The Aim Speed value for the Y Axis.")]
        public FsmFloat aimSpeedY;

        [Tooltip("The Aim Speed value for the X Axis.")]
        public FsmFloat aimSpeedX;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        /// <summary>
        /// Both fields are reassigned on every DoSetAimSpeed call and not read anywhere else.
        /// </summary>
        private CinemachineVirtualCamera virtualCam;
        private CinemachinePOV povComponent;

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

            virtualCam = go.GetComponent<CinemachineVirtualCamera>();
            
            if (virtualCam == null)
            {
                LogError("Missing CinemachineVirtualCamera component");
                return;
            }

            // GetCinemachineComponent returns null unless the camera's pipeline holds a POV stage.
            // In that case the error branch below logs the problem and nothing is written.
            povComponent = virtualCam.GetCinemachineComponent<CinemachinePOV>();
            
            if (povComponent == null)
            {
                LogError("Missing CinemachinePOV component");
                return;
            }

            // Y maps to the POV vertical axis and X to the horizontal axis. The values are written
            // unclamped.
            povComponent.m_VerticalAxis.m_MaxSpeed = aimSpeedY.Value;
            povComponent.m_HorizontalAxis.m_MaxSpeed = aimSpeedX.Value;
        }
    }
}
