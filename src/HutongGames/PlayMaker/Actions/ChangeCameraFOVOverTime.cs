/*
 * Animates a camera's field of view from its value at entry to targetFOV over duration seconds.
 * OnEnter finds the Camera on mainCamera and starts the ChangeFOV coroutine. The coroutine
 * advances one step per frame, snaps to the target, and then finishes the action.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Gradually change the Field of View of the Main Camera to a specified value over a specified time.")]
    public class ChangeCameraFOVOverTime : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Main Camera to change the FOV.")]
        public FsmGameObject mainCamera;
        
        [RequiredField]
        [Tooltip("The target Field of View.")]
        public FsmFloat targetFOV;
        
        [RequiredField]
        [Tooltip("The time in seconds over which to change the FOV.")]
        public FsmFloat duration;

        private Camera camera;
        private float initialFOV;
        private float timeElapsed;

        public override void Reset()
        {
            mainCamera = null;
            targetFOV = 60f;
            duration = 1f;
        }

        public override void OnEnter()
        {
            if (mainCamera.Value == null)
            {
                Finish();
                return;
            }

            camera = mainCamera.Value.GetComponent<Camera>();
            if (camera == null)
            {
                Finish();
                return;
            }

            // The start value is read from the camera once at entry, while targetFOV and duration
            // are re-read on every pass of the loop.
            initialFOV = camera.fieldOfView;
            timeElapsed = 0f;
            StartCoroutine(ChangeFOV());
        }

        private IEnumerator ChangeFOV()
        {
            while (timeElapsed < duration.Value)
            {
                timeElapsed += Time.deltaTime;
                // Mathf.Lerp clamps t to 0..1, so the overshoot on the last frame cannot pass the
                // target. For example, 60 to 40 over 1 s gives 50 at t = 0.5.
                float t = timeElapsed / duration.Value;
                camera.fieldOfView = Mathf.Lerp(initialFOV, targetFOV.Value, t);
                yield return null;
            }
            
            // A duration of zero or less skips the loop and sets the target at once.
            camera.fieldOfView = targetFOV.Value;
            Finish();
        }
    }
}
