/*
 * Jitters a pair of eye transforms around a stored rest rotation. OnEnter stores the right eye's
 * local rotation as the rest pose for both eyes. Each run then draws one random X/Y offset within
 * plus or minus movementRange degrees and moves both eyes part of the way toward that offset from
 * rest, so they stay in step. A new target each frame gives restless small motion rather than
 * travel to a fixed point. When disabled, the eyes ease back toward rest if returnToInitial is
 * set, and are left alone otherwise.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Simulates micro eye movements for specified GameObjects.
    /// </summary>
    [ActionCategory(ActionCategory.Material)]
    [Tooltip("Simulate micro eye movements for specified GameObjects.")]
    public class EyeMovement : FsmStateAction
    {
        [RequiredField]
        [Tooltip("GameObjects representing the right eye.")]
        public FsmGameObject rightEye;

        [RequiredField]
        [Tooltip("GameObjects representing the left eye.")]
        public FsmGameObject leftEye;

        [Tooltip("Speed of eye movement.")]
        public FsmFloat movementSpeed;

        [Tooltip("Range of eye movement in degrees.")]
        public FsmFloat movementRange;

        [Tooltip("Enable or disable eye movement.")]
        public FsmBool isEnabled;

        [Tooltip("Return eyes to initial position when disabled.")]
        public FsmBool returnToInitial;

        [Tooltip("Execute every frame.")]
        public FsmBool everyFrame;

        // Initial rotation for right and left eyes
        private Quaternion initialRotation;

        /// <summary>
        /// Defaults are speed 5 and a range of 10 degrees, with movement enabled, a return to rest
        /// when disabled, and a run every frame.
        /// </summary>
        public override void Reset()
        {
            rightEye = null;
            leftEye = null;
            movementSpeed = 5f;
            movementRange = 10f;
            isEnabled = true;
            returnToInitial = true;
            everyFrame = true;
        }

        public override void OnEnter()
        {
            // The rest pose is captured only when both eyes are assigned, and only from the right
            // eye, so a left eye that starts in a different rotation is pulled toward the right
            // eye's pose.
            if (rightEye.Value != null && leftEye.Value != null)
            {
                initialRotation = rightEye.Value.transform.localRotation;
            }
            DoEyeMovement();
            // everyFrame defaults to true, so by default the action keeps running and OnUpdate
            // drives the motion; when it is false the eyes take only one small step.
            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoEyeMovement();
        }

        void DoEyeMovement()
        {
            if (isEnabled.Value)
            {
                // Generate random rotation for micro movement
                Quaternion randomRotation = Quaternion.Euler(Random.Range(-movementRange.Value, movementRange.Value), 
                                                             Random.Range(-movementRange.Value, movementRange.Value), 
                                                             0f);

                // Rotate right and left eye to the random position
                rightEye.Value.transform.localRotation = Quaternion.Slerp(rightEye.Value.transform.localRotation, 
                                                                          initialRotation * randomRotation, 
                                                                          Time.deltaTime * movementSpeed.Value);
                // Uses the same target and fraction as the right eye, so both eyes turn together.
                // The fraction is deltaTime times movementSpeed, clamped to 0..1 by Slerp, so at
                // 60 fps with speed 5 each frame covers about 8% of the remaining angle.
                leftEye.Value.transform.localRotation = Quaternion.Slerp(leftEye.Value.transform.localRotation, 
                                                                         initialRotation * randomRotation, 
                                                                         Time.deltaTime * movementSpeed.Value);
            }
            else if (returnToInitial.Value)
            {
                // Return right and left eye to initial position
                rightEye.Value.transform.localRotation = Quaternion.Slerp(rightEye.Value.transform.localRotation, 
                                                                          initialRotation, 
                                                                          Time.deltaTime * movementSpeed.Value);
                // Easing back uses the same fraction, so the rest pose is approached gradually
                // over several frames rather than snapped to.
                leftEye.Value.transform.localRotation = Quaternion.Slerp(leftEye.Value.transform.localRotation, 
                                                                         initialRotation, 
                                                                         Time.deltaTime * movementSpeed.Value);
            }
        }
    }
}
