/*
 * Estimates how much of the screen a target's renderer bounds cover as seen through a chosen
 * camera, and stores the result as a fraction. Each run of CalculateVisibilityPercentage projects
 * the eight corners of the world-space bounding box to screen pixels. It takes the width and
 * height those corners span on screen and divides that area by the screen's area. OnEnter runs it
 * once and finishes unless everyFrame is set, in which case OnUpdate repeats it every frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Get the visibility percentage of the specified target object in the camera view.")]
    public class ObjectVisibilityPercentage : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The camera to check visibility against.")]
        public FsmGameObject cameraObject;

        [RequiredField]
        [Tooltip("The target object to check visibility percentage for.")]
        public FsmGameObject targetObject;

        [Tooltip("Variable to store the visibility percentage.")]
        [UIHint(UIHint.Variable)]
        public FsmFloat visibilityPercentage;

        /// <summary>
        /// When false the action finishes after the first calculation; when true it stays active
        /// and recalculates in OnUpdate.
        /// </summary>
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            cameraObject = null;
            targetObject = null;
            visibilityPercentage = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CalculateVisibilityPercentage();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CalculateVisibilityPercentage();
        }

        /// <summary>
        /// Each of the three early returns logs an error and leaves visibilityPercentage holding
        /// whatever it held before.
        /// </summary>
        private void CalculateVisibilityPercentage()
        {
            if (cameraObject.Value == null || targetObject.Value == null)
            {
                LogError("Camera or Target Object is null");
                return;
            }

            Camera camera = cameraObject.Value.GetComponent<Camera>();
            if (camera == null)
            {
                LogError("Specified object is not a camera");
                return;
            }

            Renderer renderer = targetObject.Value.GetComponent<Renderer>();
            if (renderer == null)
            {
                LogError("Target Object does not have a Renderer component");
                return;
            }

            Bounds bounds = renderer.bounds;
            Vector3[] corners = new Vector3[8];

            // Bit 0 of i picks the sign of the x extent, bit 1 the y and bit 2 the z, so i from 0
            // to 7 covers each corner once; for example i = 5 (binary 101) gives -x, +y, -z.
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = bounds.center + new Vector3(
                    bounds.extents.x * ((i & 1) == 0 ? 1 : -1),
                    bounds.extents.y * ((i & 2) == 0 ? 1 : -1),
                    bounds.extents.z * ((i & 4) == 0 ? 1 : -1)
                );
                // The x and y results are pixels measured from the bottom-left of the screen; z is
                // the depth in front of the camera, which this method does not read.
                corners[i] = camera.WorldToScreenPoint(corner);
            }

            // Even-index corners take the positive x extent and odd ones the negative, so the
            // width is the maximum of the positive-x corners less the minimum of the negative-x
            // corners; the height likewise from bit 1 (0, 1, 4, 5 positive y; 2, 3, 6, 7
            // negative). Each side is clamped to the screen first, so only the part on screen
            // counts, and the outer clamp keeps each between 0 and the screen size.
            float visibleWidth = Mathf.Clamp(
                Mathf.Clamp(Mathf.Max(
                    corners[0].x, corners[2].x, corners[4].x, corners[6].x
                ), 0, Screen.width) -
                Mathf.Clamp(Mathf.Min(
                    corners[1].x, corners[3].x, corners[5].x, corners[7].x
                ), 0, Screen.width),
                0,
                Screen.width
            );

            float visibleHeight = Mathf.Clamp(
                Mathf.Clamp(Mathf.Max(
                    corners[0].y, corners[1].y, corners[4].y, corners[5].y
                ), 0, Screen.height) -
                Mathf.Clamp(Mathf.Min(
                    corners[2].y, corners[3].y, corners[6].y, corners[7].y
                ), 0, Screen.height),
                0,
                Screen.height
            );

            // Example: on a 1920 by 1080 screen, a box covering 960 by 540 visible pixels gives
            // 518400 over 2073600, which is 25 percent.
            float visibleArea = visibleWidth * visibleHeight;
            float screenArea = Screen.width * Screen.height;

            float visibility = (visibleArea / screenArea) * 100;
            // The percentage is divided by 100 again before storing, so the stored value is a
            // fraction from 0 to 1 (0.25 in the example above).
            visibilityPercentage.Value = Mathf.Clamp01(visibility / 100);
        }
    }
}
