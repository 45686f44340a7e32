/*
 * Turns a CinemachineInputProvider on or off on a given camera object. This is only attempted when
 * the object also holds a CinemachineVirtualCamera or a CinemachineFreeLook. OnEnter looks up all
 * three components once and stores them in fields, and OnUpdate reuses those stored references
 * each frame when everyFrame is set. Missing pieces log warnings rather than errors, and the
 * action finishes after OnEnter unless everyFrame is set.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Enables or disables mouse control for a specified Cinemachine Virtual Camera or FreeLook Camera.")]
    public class SetCinemachineMouseControl : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Cinemachine Virtual Camera or FreeLook Camera component.")]
        public FsmGameObject cinemachineCamera;

        [Tooltip("Enable or disable mouse control.")]
        public FsmBool enableMouseControl;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Both camera references serve only to check that the object is a camera; this action
        /// never writes to either.
        /// </summary>
        private CinemachineVirtualCamera virtualCamera;
        private CinemachineFreeLook freeLookCamera;
        /// <summary>
        /// This is the component that actually gets switched. It is cached in OnEnter and not
        /// looked up again in OnUpdate.
        /// </summary>
        private CinemachineInputProvider inputProvider;

        public override void Reset()
        {
            cinemachineCamera = null;
            enableMouseControl = true;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            if (cinemachineCamera.Value != null)
            {
                virtualCamera = cinemachineCamera.Value.GetComponent<CinemachineVirtualCamera>();
                freeLookCamera = cinemachineCamera.Value.GetComponent<CinemachineFreeLook>();
                inputProvider = cinemachineCamera.Value.GetComponent<CinemachineInputProvider>();

                if (virtualCamera != null || freeLookCamera != null)
                {
                    SetMouseControl();
                }
                else
                {
                    Debug.LogWarning("The specified GameObject does not have a Cinemachine Virtual Camera or FreeLook component.");
                }
            }
            else
            {
                Debug.LogWarning("Cinemachine Camera is not assigned.");
            }

            // Runs whether or not the lookups succeeded, so a missing camera still finishes the
            // action when everyFrame is off.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Unlike OnEnter, this path does not check for a camera component, only for the stored
            // input provider.
            if (everyFrame)
            {
                SetMouseControl();
            }
        }

        private void SetMouseControl()
        {
            if (inputProvider != null)
            {
                inputProvider.enabled = enableMouseControl.Value;
            }
            else
            {
                Debug.LogWarning("The specified GameObject does not have a CinemachineInputProvider component.");
            }
        }
    }
}
