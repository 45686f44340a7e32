/*
 * Writes a far clip plane distance into a Cinemachine FreeLook camera's lens, once on entering the
 * state or every frame while everyFrame is set. Each write looks up the target and component
 * again, so a change of target or value between frames is picked up.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Sets the FarClipPlane value of a CinemachineFreeLOOK's Lens.")]
    public class SetCinemachineFreeLOOKFarClipPlane : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineFreeLook))]
        [Tooltip("The Cinemachine FreeLook Camera GameObject.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The FarClipPlane value to set.")]
        public FsmFloat farClipPlane;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Overwritten on each call to DoSetFarClipPlane and not reused between calls.
        /// </summary>
        private CinemachineFreeLook freeLookCamera;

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

        public override void OnUpdate()
        {
            DoSetFarClipPlane();
        }

        private void DoSetFarClipPlane()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            
            // A missing target returns silently, and only a missing FreeLook component logs an
            // error. In both cases the action still finishes or repeats according to everyFrame.
            if (go == null)
            {
                return;
            }

            freeLookCamera = go.GetComponent<CinemachineFreeLook>();
            
            if (freeLookCamera == null)
            {
                LogError("Missing CinemachineFreeLook component");
                return;
            }

            freeLookCamera.m_Lens.FarClipPlane = farClipPlane.Value;
        }
    }
}
