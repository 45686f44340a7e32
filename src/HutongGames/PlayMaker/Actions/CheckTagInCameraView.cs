/*
 * Looks up every GameObject with the given tag and sends objectsFoundEvent as soon as one lies
 * inside the camera's viewport and within maxDistance of the camera; otherwise it sends
 * objectsNotFoundEvent. The test runs once when the state is entered, and then the action
 * finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Sends an event if GameObjects with a specified tag are within the view and distance of a specified camera.")]
    public class CheckTagInCameraView : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Camera to check.")]
        [CheckForComponent(typeof(Camera))]
        public FsmGameObject mainCamera;

        [RequiredField]
        [Tooltip("The tag of the GameObjects to check.")]
        public FsmString tagToCheck;

        [RequiredField]
        [Tooltip("The maximum distance within which to check for the tagged GameObjects.")]
        public FsmFloat maxDistance;

        [Tooltip("Event to send if tagged GameObjects are found within the camera view and distance.")]
        public FsmEvent objectsFoundEvent;

        [Tooltip("Event to send if no tagged GameObjects are found within the camera view and distance.")]
        public FsmEvent objectsNotFoundEvent;

        public override void Reset()
        {
            mainCamera = null;
            tagToCheck = null;
            maxDistance = 100f;
            objectsFoundEvent = null;
            objectsNotFoundEvent = null;
        }

        public override void OnEnter()
        {
            DoCheckTagInCameraView();
            Finish();
        }

        private void DoCheckTagInCameraView()
        {
            // A missing camera object, an empty tag or an object without a Camera returns before
            // any event, so neither event is sent in those cases.
            if (mainCamera.Value == null || string.IsNullOrEmpty(tagToCheck.Value))
            {
                return;
            }

            Camera cam = mainCamera.Value.GetComponent<Camera>();
            if (cam == null)
            {
                return;
            }

            // This lookup returns only active GameObjects, so inactive tagged objects never count.
            GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(tagToCheck.Value);
            bool foundObjects = false;

            foreach (GameObject obj in objectsWithTag)
            {
                // Viewport coordinates run from 0 to 1 across the visible area, and z is the depth
                // in front of the camera. The test below uses only the object's pivot, so an
                // object that is partly on screen but has its pivot outside does not count.
                Vector3 viewportPos = cam.WorldToViewportPoint(obj.transform.position);

                // Check if the object is within the camera view
                bool withinView = viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1 && viewportPos.z > 0;

                // Check if the object is within the maximum distance
                float distance = Vector3.Distance(cam.transform.position, obj.transform.position);

                // Distance is the straight line from the camera's position, not the depth along
                // its view. With maxDistance 100, an object 120 units away whose pivot is on
                // screen is still skipped.
                if (withinView && distance <= maxDistance.Value)
                {
                    foundObjects = true;
                    break;
                }
            }

            if (foundObjects)
            {
                Fsm.Event(objectsFoundEvent);
            }
            else
            {
                Fsm.Event(objectsNotFoundEvent);
            }
        }
    }
}
