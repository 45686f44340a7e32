/*
 * Finds the nearest GameObject with a given tag that the camera can see, and scores how close to
 * the screen centre it appears. A target counts as seen when its position lies inside the camera's
 * viewport and in front of the camera. It must also have no collider with the obstacle tag on the
 * straight line from the camera to it. The winner goes into closestVisibleObject and its centre
 * score into normalizedDistanceFromCenter. This runs once, or every frame when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Physics)]
    [Tooltip("Get the closest GameObject with a specified tag that is currently visible by a specified camera and check its distance from the center.")]
    public class GetVisibleObjects : FsmStateAction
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
        [Tooltip("Variable to store the closest visible object.")]
        public FsmGameObject closestVisibleObject;

        [UIHint(UIHint.Variable)]
        [Tooltip("Variable to store the normalized distance from the center. 1 at the center, 0 when far away.")]
        public FsmFloat normalizedDistanceFromCenter;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            cameraObject = null;
            // These defaults apply after Reset, so a new action searches Untagged objects and
            // treats objects tagged Obstacle as blockers.
            targetTag = "Untagged";
            obstacleTag = "Obstacle";
            closestVisibleObject = null;
            normalizedDistanceFromCenter = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            GetClosestVisibleObject();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            GetClosestVisibleObject();
        }

        private void GetClosestVisibleObject()
        {
            // Both guard failures log an error and return without touching the outputs, so the
            // outputs keep their values from the previous run.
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

            // FindGameObjectsWithTag returns only active objects, so inactive targets are never
            // considered.
            var targets = GameObject.FindGameObjectsWithTag(targetTag.Value);
            GameObject closestObject = null;
            float closestDistance = float.MaxValue;

            foreach (var target in targets)
            {
                var viewPos = cam.WorldToViewportPoint(target.transform.position);
                // Viewport x and y run from 0 to 1 across the camera's view, and a positive z
                // means the point is in front of the camera. Only the target's pivot position is
                // tested, so an object that is partly on screen is skipped when its pivot is
                // outside the view.
                if (viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1 && viewPos.z > 0)
                {
                    // The ray ends at the target, so an obstacle beyond it does not hide it.
                    // Objects with no collider are never hit and so are never blocked.
                    var hits = Physics.RaycastAll(cam.transform.position, target.transform.position - cam.transform.position, Vector3.Distance(cam.transform.position, target.transform.position));
                    bool visible = true;

                    foreach (var hit in hits)
                    {
                        // A single obstacle hit hides the target, wherever it comes among the
                        // hits. A target that carries the obstacle tag and has a collider can be
                        // hit by its own ray, and then it hides itself.
                        if (hit.collider.gameObject.CompareTag(obstacleTag.Value))
                        {
                            visible = false;
                            break;
                        }
                    }

                    if (visible)
                    {
                        // Distance is measured from the camera object's position. The nearest
                        // unblocked target wins, not the one closest to the screen centre.
                        float distance = Vector3.Distance(target.transform.position, cameraObject.Value.transform.position);
                        if (distance < closestDistance)
                        {
                            closestObject = target;
                            closestDistance = distance;
                        }
                    }
                }
            }

            closestVisibleObject.Value = closestObject;

            if (closestObject != null)
            {
                Vector3 screenPoint = cam.WorldToScreenPoint(closestObject.transform.position);
                // The score falls in a straight line from 1 at the screen centre to 0 at half the
                // screen width away, and stays 0 beyond that. For example, on a 1920 by 1080
                // screen the centre is (960, 540). A target drawn at (1440, 540) is 480 pixels
                // away, 480 / 960 = 0.5, so the score is 1 - 0.5 = 0.5.
                float distanceToCenter = Vector2.Distance(new Vector2(Screen.width / 2, Screen.height / 2), new Vector2(screenPoint.x, screenPoint.y));
                float normalizedDistance = 1 - Mathf.Clamp01(distanceToCenter / (Screen.width / 2));
                normalizedDistanceFromCenter.Value = normalizedDistance;
            }
            else
            {
                // When no target is visible, the object output is null and the score is 0.
                normalizedDistanceFromCenter.Value = 0;
            }
        }
    }
}
