/*
 * Turns Cinemachine camera control off or on by disabling or enabling the CinemachineBrain on the
 * main camera. This only happens when the target GameObject carries a CinemachineVirtualCamera.
 * The components are looked up again on every call, so with everyFrame set the brain's enabled
 * state follows pauseControl each frame.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Pauses or resumes the control of a specified Cinemachine Virtual Camera.")]
    public class CinemachinePauseControl : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that has the Cinemachine Virtual Camera component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Set to True to pause the camera control, False to resume.")]
        public FsmBool pauseControl;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        private CinemachineVirtualCamera virtualCamera;
        private CinemachineBrain brain;

        public override void Reset()
        {
            gameObject = null;
            pauseControl = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoPauseControl();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoPauseControl();
        }

        private void DoPauseControl()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                // Any missing piece returns without touching the brain, so the brain keeps its
                // current state.
                return;
            }

            // The virtual camera only gates the change; the switch itself is made on the brain,
            // not on this virtual camera.
            virtualCamera = go.GetComponent<CinemachineVirtualCamera>();
            if (virtualCamera == null)
            {
                return;
            }

            // Camera.main is null when no camera is tagged MainCamera; there is no brain then.
            brain = Camera.main != null ? Camera.main.GetComponent<CinemachineBrain>() : null;
            if (brain == null)
            {
                return;
            }

            // While disabled, the brain no longer updates the main camera, and enabling it again
            // hands control back.
            if (pauseControl.Value)
            {
                // Pausing control by disabling the Cinemachine Brain component
                brain.enabled = false;
            }
            else
            {
                // Resuming control by enabling the Cinemachine Brain component
                brain.enabled = true;
            }
        }
    }
}
