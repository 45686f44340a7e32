/*
 * Turns a camera towards a target object a fraction of the way on each call, using a spherical
 * blend between its current rotation and a rotation facing the target. With everyFrame the turn
 * repeats in OnUpdate until the state is left; otherwise one partial turn happens on entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Makes the camera look at the target game object with a specified speed.")]
    public class CameraLookAtTarget : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Camera))]
        [Tooltip("The Main Camera.")]
        public FsmGameObject mainCamera;

        [RequiredField]
        [Tooltip("The target GameObject.")]
        public FsmGameObject targetObject;

        [RequiredField]
        [Tooltip("The speed at which the camera rotates to look at the target.")]
        public FsmFloat speed;

        [Tooltip("Repeat every frame. Useful if the target is moving.")]
        public bool everyFrame;
        public override void Reset()
        {
            mainCamera = null;
            targetObject = null;
            speed = 1f;
            everyFrame = false;
        }
        public override void OnEnter()
        {
            DoLookAtTarget();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoLookAtTarget();
        }

        private void DoLookAtTarget()
        {
            // Either object being unset makes the call do nothing rather than fail.
            if (mainCamera.Value == null || targetObject.Value == null)
                return;

            Transform cameraTransform = mainCamera.Value.transform;
            Quaternion desiredRotation = Quaternion.LookRotation((targetObject.Value.transform.position - cameraTransform.position).normalized);
            // The blend factor is speed × deltaTime, clamped by Slerp to 1: speed 2 at 0.016 s
            // closes 3.2% of the remaining angle per frame, so the turn slows as it nears the
            // target.
            cameraTransform.rotation = Quaternion.Slerp(cameraTransform.rotation, desiredRotation, speed.Value * Time.deltaTime);
        }
    }
}
