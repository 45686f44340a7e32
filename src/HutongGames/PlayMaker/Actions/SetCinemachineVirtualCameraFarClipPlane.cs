/*
 * Writes a far clip plane distance into a Cinemachine virtual camera's lens, once on entering the
 * state or every frame while everyFrame is set. It looks up the target and component again on each
 * write.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Sets the FarClipPlane value of a CinemachineVirtualCamera's Lens.")]
    public class SetCinemachineVirtualCameraFarClipPlane : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineVirtualCamera))]
        [Tooltip("The Cinemachine Virtual Camera GameObject.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The FarClipPlane value to set.")]
        public FsmFloat farClipPlane;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Reassigned on each DoSetFarClipPlane call and not reused between calls.
        /// </summary>
        private CinemachineVirtualCamera virtualCamera;

        public override void Reset()
        {
            gameObject = null;
            farClipPlane = 1000f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoSetFarClipPlane();

            if (!everyFrame)
            {
                Finish();
            }
        }

        /// <summary>
        /// Only reached while the action is unfinished, which happens only when everyFrame kept it
        /// running.
        /// </summary>
        public override void OnUpdate()
        {
            DoSetFarClipPlane();
        }

        private void DoSetFarClipPlane()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            
            // A missing target returns without logging, and a missing camera component logs an
            // error. Neither case writes to the lens.
            if (go == null)
            {
                return;
            }

            virtualCamera = go.GetComponent<CinemachineVirtualCamera>();
            
            if (virtualCamera == null)
            {
                LogError("Missing CinemachineVirtualCamera component");
                return;
            }

            // The value is written as given; if left unchanged it is the Reset default of 1000.
            virtualCamera.m_Lens.FarClipPlane = farClipPlane.Value;
        }
    }
}
