/*
 * Moves a camera towards a point on the line from its start position to a target, chosen by
 * distanceRatio. Both the start and target positions are captured on entry, so later movement of
 * the target is not followed. MoveCamera then steps the camera towards that point on entry and
 * each frame. After a successful entry the action keeps running until the state is left.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Moves the MainCamera closer to the TargetObject at a specified zoom speed and distance ratio.")]
    public class CameraLookZoomAtTarget : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Camera))]
        [Tooltip("The MainCamera to move.")]
        public FsmOwnerDefault mainCamera;

        [RequiredField]
        [Tooltip("The TargetObject to move the MainCamera towards.")]
        public FsmGameObject targetObject;

        [RequiredField]
        [Tooltip("The speed at which the MainCamera will zoom towards the TargetObject.")]
        public FsmFloat zoomSpeed;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("The distance ratio from MainCamera to TargetObject (0 = original position, 1 = overlap with target).")]
        public FsmFloat distanceRatio;

        /// <summary>
        /// Camera position at entry; together with targetPosition it fixes the line the ratio is
        /// measured along.
        /// </summary>
        private Vector3 initialPosition;
        private Vector3 targetPosition;
        private Transform mainCameraTransform;
        private Transform targetTransform;

        public override void Reset()
        {
            mainCamera = null;
            targetObject = null;
            zoomSpeed = 1f;
            distanceRatio = 0f;
        }

        public override void OnEnter()
        {
            GameObject mainCamGO = Fsm.GetOwnerDefaultTarget(mainCamera);
            if (mainCamGO != null)
            {
                mainCameraTransform = mainCamGO.transform;
                initialPosition = mainCameraTransform.position;
            }

            targetTransform = targetObject.Value != null ? targetObject.Value.transform : null;

            // Without both transforms there is nothing to move, so the action ends before any
            // update.
            if (mainCameraTransform == null || targetTransform == null)
            {
                Finish();
                return;
            }

            targetPosition = targetTransform.position;

            MoveCamera();
        }

        public override void OnUpdate()
        {
            MoveCamera();
        }

        /// <summary>
        /// MoveTowards moves at most zoomSpeed × deltaTime units and never passes the goal:
        /// zoomSpeed 5 at 0.02 s moves the camera 0.1 units per frame, and once it arrives it stays
        /// put.
        /// </summary>
        private void MoveCamera()
        {
            // Calculate the position between initial position and target position based on the distance ratio
            Vector3 interpolatedPosition = Vector3.Lerp(initialPosition, targetPosition, distanceRatio.Value);

            // Move the main camera towards the interpolated position
            mainCameraTransform.position = Vector3.MoveTowards(mainCameraTransform.position, interpolatedPosition, zoomSpeed.Value * Time.deltaTime);
        }
    }
}
