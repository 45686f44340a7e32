/*
 * Changes a Cinemachine virtual camera's field of view from the mouse scroll wheel, clamped
 * between the min and max values, and copies the result to nowFocalLength. The camera component is
 * looked up once on entry; a missing one logs an error and ends the action. With everyFrame the
 * wheel is read each frame, otherwise only once on entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Zooms a Cinemachine Virtual Camera in or out based on mouse scroll wheel input.")]
    public class CameraZoomForMouseCursor : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineVirtualCamera))]
        [Tooltip("The Cinemachine Virtual Camera to zoom.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The zoom speed.")]
        public FsmFloat zoomSpeed;

        [Tooltip("The minimum focal length.")]
        public FsmFloat minFocalLength;

        [Tooltip("The maximum focal length.")]
        public FsmFloat maxFocalLength;

        [Tooltip("Repeat every frame.")]
        public FsmBool everyFrame;

        [Tooltip("Float variable to store the current focal length.")]
        public FsmFloat nowFocalLength;

        /// <summary>
        /// Found on entry and used by every zoom step.
        /// </summary>
        private CinemachineVirtualCamera virtualCamera;

        public override void Reset()
        {
            gameObject = null;
            zoomSpeed = 5f;
            minFocalLength = 5f;
            maxFocalLength = 50f;
            everyFrame = true;
            nowFocalLength = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                virtualCamera = go.GetComponent<CinemachineVirtualCamera>();
            }

            if (virtualCamera == null)
            {
                LogError("CinemachineVirtualCamera component not found");
                Finish();
                return;
            }

            DoCameraZoom();

            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame.Value)
            {
                DoCameraZoom();
            }
        }

        private void DoCameraZoom()
        {
            float scrollWheel = Input.GetAxis("Mouse ScrollWheel");

            // Frames without wheel movement leave both the lens and nowFocalLength unchanged.
            if (scrollWheel != 0f)
            {
                // Calculate the new zoom value based on the scroll wheel input and zoom speed
                float currentFocalLength = virtualCamera.m_Lens.FieldOfView;

                // Positive wheel input lowers the field of view: at 40 with input 0.1 and speed 5
                // the result is 39.5, and values past either bound are held at that bound.
                float newFocalLength = Mathf.Clamp(currentFocalLength - scrollWheel * zoomSpeed.Value, minFocalLength.Value, maxFocalLength.Value);

                // Apply the new FOV to the Cinemachine camera
                virtualCamera.m_Lens.FieldOfView = newFocalLength;
                // The stored value is written only after a change, so it holds the clamped field
                // of view rather than the raw difference.
                nowFocalLength.Value = newFocalLength;

            }
        }
    }
}
