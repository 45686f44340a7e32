/*
 * Maps a float from the range minValue..maxValue onto a Y coordinate between minHeight and
 * maxHeight and writes it to the target's position, leaving X and Z alone. ChangeObjectHeight does
 * the work once on entry. When everyFrame is set it runs again on every update, so the height
 * follows a changing variable.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Changes the height of a GameObject based on a specified float value.")]
    public class ChangeHeight : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to change height.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("Float value to determine the height.")]
        public FsmFloat floatValue;

        [RequiredField]
        [Tooltip("Maximum value of the float.")]
        public FsmFloat maxValue;

        [RequiredField]
        [Tooltip("Minimum value of the float.")]
        public FsmFloat minValue;

        [RequiredField]
        [Tooltip("Maximum height on the Y-axis.")]
        public FsmFloat maxHeight;

        [RequiredField]
        [Tooltip("Minimum height on the Y-axis.")]
        public FsmFloat minHeight;

        [Tooltip("Whether to adjust the height in world space or local space.")]
        public Space space = Space.World;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            floatValue = null;
            maxValue = 100f;
            minValue = 0f;
            maxHeight = 10f;
            minHeight = 0f;
            space = Space.World;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            ChangeObjectHeight();
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            ChangeObjectHeight();
        }

        private void ChangeObjectHeight()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target is skipped without a message; with everyFrame the lookup is tried
            // again next frame.
            if (go == null)
            {
                return;
            }

            // InverseLerp clamps to 0..1, so values outside the range pin the height at an end.
            // With the defaults, 50 gives t = 0.5 and 150 gives t = 1; equal minValue and maxValue
            // give t = 0.
            float t = Mathf.InverseLerp(minValue.Value, maxValue.Value, floatValue.Value);
            // With the default heights 0 to 10, t = 0.5 becomes a height of 5.
            float height = Mathf.Lerp(minHeight.Value, maxHeight.Value, t);

            // World space sets the absolute Y. Local space sets Y relative to the parent, so the
            // same height lands at different world positions under a moved or scaled parent.
            if (space == Space.World)
            {
                Vector3 pos = go.transform.position;
                pos.y = height;
                go.transform.position = pos;
            }
            else
            {
                Vector3 localPos = go.transform.localPosition;
                localPos.y = height;
                go.transform.localPosition = localPos;
            }
        }
    }
}
