/*
 * Moves the FieldOfView of a Cinemachine virtual camera's lens toward a target value at a fixed
 * rate per second, one step per frame, and finishes once the value equals the target. OnEnter and
 * OnUpdate run the same step, so the first step happens on entry and later ones follow each frame.
 * A missing camera component logs an error and finishes. A missing target object finishes
 * silently.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Sets the FocalLength of a Cinemachine Virtual Camera to a specified value.")]
    public class SetCameraZoomValue : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineVirtualCamera))]
        [Tooltip("The Cinemachine Virtual Camera to set the FocalLength.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The target FocalLength value.")]
        public FsmFloat targetFocalLength;

        /// <summary>
        /// Measured in units per second: the step each frame is this value times Time.deltaTime.
        /// </summary>
        [Tooltip("The speed at which to change the FocalLength.")]
        public FsmFloat changeSpeed;

        public override void Reset()
        {
            gameObject = null;
            targetFocalLength = 35f;
            changeSpeed = 5f;
        }

        public override void OnEnter()
        {
            GameObject targetObject = Fsm.GetOwnerDefaultTarget(gameObject);

            if (targetObject != null)
            {
                CinemachineVirtualCamera virtualCamera = targetObject.GetComponent<CinemachineVirtualCamera>();

                if (virtualCamera != null)
                {
                    // The value read and written here is the lens FieldOfView.
                    float currentFocalLength = virtualCamera.m_Lens.FieldOfView;

                    if (currentFocalLength != targetFocalLength.Value)
                    {
                        // MoveTowards never overshoots. From 60 toward 35 at speed 5 with a
                        // deltaTime of 0.02, the step is 0.1, giving 59.9. The last step lands
                        // exactly on 35, so the equality check ends the action on the following
                        // frame.
                        float newFocalLength = Mathf.MoveTowards(currentFocalLength, targetFocalLength.Value, changeSpeed.Value * Time.deltaTime);
                        virtualCamera.m_Lens.FieldOfView = newFocalLength;
                    }
                    else
                    {
                        // Reached only when the value already equals the target, which is one
                        // frame after the last move.
                        Finish();
                    }
                }
                else
                {
                    LogError("CinemachineVirtualCamera component not found");
                    Finish();
                }
            }
            else
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Repeats the OnEnter step each frame, looking up the GameObject and its camera
            // component again each time.
            GameObject targetObject = Fsm.GetOwnerDefaultTarget(gameObject);

            if (targetObject != null)
            {
                CinemachineVirtualCamera virtualCamera = targetObject.GetComponent<CinemachineVirtualCamera>();

                if (virtualCamera != null)
                {
                    float currentFocalLength = virtualCamera.m_Lens.FieldOfView;

                    if (currentFocalLength != targetFocalLength.Value)
                    {
                        float newFocalLength = Mathf.MoveTowards(currentFocalLength, targetFocalLength.Value, changeSpeed.Value * Time.deltaTime);
                        virtualCamera.m_Lens.FieldOfView = newFocalLength;
                    }
                    else
                    {
                        Finish();
                    }
                }
                else
                {
                    LogError("CinemachineVirtualCamera component not found");
                    Finish();
                }
            }
            else
            {
                Finish();
            }
        }
    }
}
