/*
 * Counts how many active GameObjects with a given tag the camera can currently see and stores the
 * total in an FSM int, once or every frame. A target's pivot must lie inside the viewport and in
 * front of the camera. The straight line from the camera to it must also cross no collider with
 * the obstacle tag.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Physics)]
    [Tooltip("Get the count of GameObjects with a specified tag or obstacle tag that are currently visible by a specified camera.")]
    public class GetVisibleObjectsCount : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The camera to check visibility against.")]
        public FsmGameObject cameraObject;

        [RequiredField]
        [Tooltip("The tag of the GameObjects to check for visibility.")]
        public FsmString targetTag;

        [RequiredField]
        [Tooltip("The tag of the obstacles that can block visibility.")]
        public FsmString obstacleTag;

        [UIHint(UIHint.Variable)]
        [Tooltip("Variable to store the count of visible objects.")]
        public FsmInt visibleObjectsCount;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            cameraObject = null;
            targetTag = "Untagged";
            obstacleTag = "Obstacle";
            visibleObjectsCount = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CountVisibleObjects();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CountVisibleObjects();
        }

        private void CountVisibleObjects()
        {
            // If the camera object is missing or has no Camera component, the method logs an error
            // and returns, and visibleObjectsCount keeps its last value.
            if (cameraObject.Value == null)
            {
                LogError("Camera Object is null");
                return;
            }

            var cam = cameraObject.Value.GetComponent<Camera>();
            if (cam == null)
            {
                LogError("Specified object is not a camera");
                return;
            }

            var targets = GameObject.FindGameObjectsWithTag(targetTag.Value);
            int count = 0;

            foreach (var target in targets)
            {
                var viewPos = cam.WorldToViewportPoint(target.transform.position);
                // An x and y between 0 and 1 place the pivot inside the view. A z above 0 excludes
                // points behind the camera, whose x and y can also fall in that range.
                if (viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1 && viewPos.z > 0)
                {
                    // The ray ends at the target, so an obstacle past it does not block it, and
                    // targets without colliders are never blocked.
                    var hits = Physics.RaycastAll(cam.transform.position, target.transform.position - cam.transform.position, Vector3.Distance(cam.transform.position, target.transform.position));
                    bool visible = true;

                    foreach (var hit in hits)
                    {
                        // One obstacle hit is enough to exclude a target. A target with the
                        // obstacle tag and a collider can be hit by its own ray, so it is not
                        // counted.
                        if (hit.collider.gameObject.CompareTag(obstacleTag.Value))
                        {
                            visible = false;
                            break;
                        }
                    }

                    if (visible)
                    {
                        count++;
                    }
                }
            }

            // The count is written on every run that passes the guards, so 0 is stored when no
            // tagged object exists or none is visible.
            visibleObjectsCount.Value = count;
        }
    }
}
