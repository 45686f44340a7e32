using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Counts tagged objects whose pivot is strictly inside the viewport and is not hidden behind
    /// an obstacle.
    /// </summary>
    [ActionCategory(ActionCategory.GUIElement)]
    [Tooltip("Counts the number of objects with a specified tag that are visible to a camera, excluding those blocked by objects with a specified obstacle tag.")]
    public class CountVisibleTaggedObjects : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The camera to use for detecting objects.")]
        public FsmGameObject cameraObject;

        [RequiredField]
        [Tooltip("Tag of the objects to count.")]
        public FsmString targetTag;

        [RequiredField]
        [Tooltip("Tag of the obstacle objects that can block the view.")]
        public FsmString obstacleTag;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the count of visible objects with the specified tag.")]
        public FsmInt storeResult;

        public override void Reset()
        {
            cameraObject = null;
            targetTag = "Untagged";
            obstacleTag = "Untagged";
            storeResult = null;
        }

        public override void OnEnter()
        {
            DoCountVisibleObjects();
            Finish();
        }

        private void DoCountVisibleObjects()
        {
            // A null camera object throws here.
            Camera cam = cameraObject.Value.GetComponent<Camera>();
            if (cam == null)
            {
                Debug.LogError("No Camera component found on " + cameraObject.Value.name);
                return;
            }

            GameObject[] allObjects = GameObject.FindGameObjectsWithTag(targetTag.Value);
            int visibleCount = 0;

            foreach (GameObject obj in allObjects)
            {
                Vector3 viewportPos = cam.WorldToViewportPoint(obj.transform.position);

                if (viewportPos.z > 0 && viewportPos.x > 0 && viewportPos.x < 1 && viewportPos.y > 0 && viewportPos.y < 1)
                {
                    RaycastHit hit;
                    // The ray is cast through the object's screen point, so its direction is the
                    // camera ray toward the pivot. It is cut off at the pivot, so nothing beyond
                    // the object can be hit.
                    Ray ray = cam.ScreenPointToRay(cam.WorldToScreenPoint(obj.transform.position));
                    if (Physics.Raycast(ray, out hit, Vector3.Distance(ray.origin, obj.transform.position)))
                    {
                        // Only a hit on an obstacle-tagged collider hides the object. A hit on any
                        // other object still counts.
                        if (hit.collider.gameObject == obj || hit.collider.tag != obstacleTag.Value)
                        {
                            visibleCount++;
                        }
                    }
                    else
                    {
                        // Nothing stands between the camera and the pivot, so the object counts,
                        // even one that has no collider.
                        visibleCount++;
                    }
                }
            }

            // storeResult must be set, because a null value throws here.
            storeResult.Value = visibleCount;
        }
    }
}
