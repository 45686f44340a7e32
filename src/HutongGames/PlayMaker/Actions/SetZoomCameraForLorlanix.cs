/*
 * Zooms a Cinemachine virtual camera by changing its lens FieldOfView while one of two keys is
 * held. It does nothing while checkBoolActive is false. With everyFrame off, it does one pass on
 * entry and finishes. With everyFrame on, OnEnter does nothing and every OnUpdate does a pass. The
 * step is scaled by unscaled frame time, so it also moves while time scale is 0.
 */
using Cinemachine;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Zoom in/out a Cinemachine Virtual Camera by changing its Field of View based on keyboard input.")]
    public class SetZoomCameraForLorlanix : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineVirtualCamera))]
        [Tooltip("The Virtual Camera to zoom.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Check this to activate the zoom functionality.")]
        public FsmBool checkBoolActive;

        /// <summary>
        /// The field initializers match the values Reset sets.
        /// </summary>
        [Tooltip("The zoom speed.")]
        public FsmFloat zoomSpeed = 5f;

        /// <summary>
        /// Together with maxFocalLength, this bounds the FieldOfView value written to the lens.
        /// </summary>
        [Tooltip("The minimum focal length.")]
        public FsmFloat minFocalLength = 5f;

        [Tooltip("The maximum focal length.")]
        public FsmFloat maxFocalLength = 50f;

        [Tooltip("The key for zooming in.")]
        public KeyCode zoomInKey = KeyCode.I;

        [Tooltip("The key for zooming out.")]
        public KeyCode zoomOutKey = KeyCode.O;

        [Tooltip("Repeat every frame while the state is active.")]
        public FsmBool everyFrame;

        [Tooltip("Float variable to store the current focal length.")]
        public FsmFloat nowFocalLength;

        /// <summary>
        /// Looked up again on every pass, so a retargeted object takes effect on the next frame.
        /// </summary>
        private CinemachineVirtualCamera virtualCamera;

        public override void Reset()
        {
            gameObject = null;
            zoomSpeed = 5f;
            minFocalLength = 5f;
            maxFocalLength = 50f;
            zoomInKey = KeyCode.I;
            zoomOutKey = KeyCode.O;
            checkBoolActive = true;
            everyFrame = false;
            nowFocalLength = null;
        }

        public override void OnEnter()
        {
            if (!everyFrame.Value)
            {
                DoZoom();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoZoom();
        }

        private void DoZoom()
        {
            // Checked before the camera lookup, so a disabled zoom logs no warning even when the
            // camera is missing.
            if (!checkBoolActive.Value) return;

            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                virtualCamera = go.GetComponent<CinemachineVirtualCamera>();
            }

            if (virtualCamera == null)
            {
                LogWarning("Cinemachine Virtual Camera not found.");
                Finish();
                return;
            }

            float zoomDirection = 0f;
            // If both keys are held, zoom-in wins because it is tested first.
            if (Input.GetKey(zoomInKey))
            {
                zoomDirection = 1f;
            }
            else if (Input.GetKey(zoomOutKey))
            {
                zoomDirection = -1f;
            }

            // On frames with no key held, nothing is written, including nowFocalLength.
            if (zoomDirection != 0f)
            {
                float currentFOV = virtualCamera.m_Lens.FieldOfView;
                // Stores the value from before this frame's step.
                nowFocalLength.Value = currentFOV;
                // For example, FOV 40, speed 5 and 0.02 unscaled seconds while zooming in give 40
                // − 0.1 = 39.9. Zooming in lowers FOV, and the result is clamped into min–max.
                float newFOV = Mathf.Clamp(currentFOV - zoomDirection * zoomSpeed.Value * Time.unscaledDeltaTime, minFocalLength.Value, maxFocalLength.Value);
                virtualCamera.m_Lens.FieldOfView = newFOV;
            }
        }
    }
}
