/*
 * Reports, by sending one of two events, whether any object with a given tag has its position
 * inside a camera's view. CheckVisibility searches by tag on each call and projects each object's
 * transform position to viewport space. It sends objectVisibleEvent for the first object found on
 * screen, or objectNotVisibleEvent if none is. Only the pivot point is tested, not renderer bounds
 * or occlusion, and with everyFrame the check repeats in OnUpdate.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Check if a GameObject with a specified tag is visible by a specified camera.")]
    public class RenderedForGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The camera to check visibility against.")]
        public FsmGameObject cameraObject;

        [RequiredField]
        [Tooltip("The tag of the GameObject to check for visibility.")]
        public FsmString targetTag;

        [Tooltip("Event to send if the GameObject is visible.")]
        public FsmEvent objectVisibleEvent;

        [Tooltip("Event to send if the GameObject is not visible.")]
        public FsmEvent objectNotVisibleEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            cameraObject = null;
            targetTag = "Untagged";
            objectVisibleEvent = null;
            objectNotVisibleEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CheckVisibility();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CheckVisibility();
        }

        private void CheckVisibility()
        {
            if (cameraObject.Value == null)
            {
                LogError("Camera Object is null");
                return;
            }

            Camera camera = cameraObject.Value.GetComponent<Camera>();
            if (camera == null)
            {
                LogError("Specified object is not a camera");
                return;
            }

            // An empty result, with no tagged objects in the scene, falls through to the
            // not-visible event.
            GameObject[] targetObjects = GameObject.FindGameObjectsWithTag(targetTag.Value);
            foreach (GameObject targetObj in targetObjects)
            {
                Vector3 screenPoint = camera.WorldToViewportPoint(targetObj.transform.position);
                // Viewport x and y run from 0 to 1 across the view and z is the depth in front of
                // the camera; z > 0 drops points behind the camera, which can otherwise project
                // inside the 0 to 1 range.
                bool onScreen = screenPoint.x >= 0 && screenPoint.x <= 1 && screenPoint.y >= 0 && screenPoint.y <= 1 && screenPoint.z > 0;

                if (onScreen)
                {
                    Fsm.Event(objectVisibleEvent);
                    return;
                }
            }

            Fsm.Event(objectNotVisibleEvent);
        }
    }
}
