/*
 * Blends an object's rotation from where it started toward a fixed target rotation as a separate
 * tracker object closes on a target. OnEnter caches the three objects, the starting rotation in
 * the chosen space, the Euler target as a quaternion and the starting tracker-to-target distance.
 * RotateObject turns the current distance into a blend factor t and applies the lerped rotation.
 * It also sends reachedTargetEvent within proximityDistance, or movedFarEvent at or beyond
 * farDistance. With everyFrame the blend repeats in OnUpdate until one of those events finishes
 * the action.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Rotates a GameObject towards a specified rotation as it approaches a target GameObject, and sends an event when it reaches the target within a specified proximity distance or moves beyond a specified distance.")]
    public class RotateGameObjectTowardsTarget : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to rotate.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The target GameObject to approach.")]
        public FsmGameObject targetGameObject;

        /// <summary>
        /// Distances are measured from this object's position, not from the object being rotated.
        /// </summary>
        [RequiredField]
        [Tooltip("The GameObject used to calculate the distance to the target.")]
        public FsmGameObject distanceCalculationGameObject;

        [RequiredField]
        [Tooltip("The target rotation in degrees when the GameObject is at the target GameObject.")]
        public FsmVector3 targetRotation;

        /// <summary>
        /// Self reads and writes localRotation and World uses rotation; the same space is used for
        /// the start rotation and for every update.
        /// </summary>
        [Tooltip("The space in which to apply the rotation.")]
        public RotationSpace rotationSpace;

        [Tooltip("The proximity distance within which the event will be sent.")]
        public FsmFloat proximityDistance;

        [Tooltip("The distance beyond which the event will be sent.")]
        public FsmFloat farDistance;

        [Tooltip("The distance at which the GameObject should have the target rotation.")]
        public FsmFloat exactRotationDistance;

        [Tooltip("If true, the rotation will be applied every frame.")]
        public bool everyFrame;

        [Tooltip("The event to send when the GameObject reaches the target GameObject within the specified proximity distance.")]
        public FsmEvent reachedTargetEvent;

        [Tooltip("The event to send when the GameObject moves beyond the specified far distance from the target GameObject.")]
        public FsmEvent movedFarEvent;

        private GameObject go;
        private GameObject targetGo;
        private GameObject distanceCalcGo;
        /// <summary>
        /// Captured on entry in rotationSpace, so t = 0 gives back the rotation the object had
        /// then.
        /// </summary>
        private Quaternion initialRotation;
        private Quaternion targetRot;
        /// <summary>
        /// Starting distance between tracker and target; it marks t = 0 in the blend.
        /// </summary>
        private float initialDistance;

        public override void Reset()
        {
            gameObject = null;
            targetGameObject = null;
            distanceCalculationGameObject = null;
            targetRotation = null;
            rotationSpace = RotationSpace.Self;
            proximityDistance = 0.1f;
            farDistance = 10.0f;
            exactRotationDistance = 1.0f;
            everyFrame = false;
            reachedTargetEvent = null;
            movedFarEvent = null;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            targetGo = targetGameObject.Value;
            distanceCalcGo = distanceCalculationGameObject.Value;
            if (go == null || targetGo == null || distanceCalcGo == null)
            {
                Finish();
                return;
            }

            initialRotation = rotationSpace == RotationSpace.Self ? go.transform.localRotation : go.transform.rotation;
            // targetRotation holds Euler angles in degrees.
            targetRot = Quaternion.Euler(targetRotation.Value);
            initialDistance = Vector3.Distance(distanceCalcGo.transform.position, targetGo.transform.position);

            // Without everyFrame the rotation is applied once, at t = 0, so the object keeps its
            // start rotation unless it starts within exactRotationDistance.
            if (!everyFrame)
            {
                RotateObject();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                RotateObject();
            }
        }

        private void RotateObject()
        {
            if (go == null || targetGo == null || distanceCalcGo == null)
            {
                return;
            }

            float distance = Vector3.Distance(distanceCalcGo.transform.position, targetGo.transform.position);
            // t is 0 at the start distance and 1 at exactRotationDistance. Example: starting at 11
            // with exact set to 1, a distance of 6 gives t = 0.5. A start already within
            // exactRotationDistance takes the target rotation at once.
            float t = initialDistance > exactRotationDistance.Value ? Mathf.Clamp01((initialDistance - distance) / (initialDistance - exactRotationDistance.Value)) : 1f;
            // Quaternion.Lerp clamps t to 0..1 and normalizes the result, so it stays a valid
            // rotation.
            Quaternion newRotation = Quaternion.Lerp(initialRotation, targetRot, t);

            if (rotationSpace == RotationSpace.Self)
            {
                go.transform.localRotation = newRotation;
            }
            else
            {
                go.transform.rotation = newRotation;
            }

            // The two distance checks are independent, so a distance that meets both sends
            // reachedTargetEvent and then movedFarEvent.
            if (distance <= proximityDistance.Value)
            {
                Fsm.Event(reachedTargetEvent);
                Finish();
            }

            // Example: with the default farDistance of 10, a tracker starting 12 away sends
            // movedFarEvent on the first call.
            if (distance >= farDistance.Value)
            {
                Fsm.Event(movedFarEvent);
                Finish();
            }
        }

        /// <summary>
        /// Chooses between the transform's local and world rotation.
        /// </summary>
        public enum RotationSpace
        {
            Self,
            World
        }
    }
}
