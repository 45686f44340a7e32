/*
 * Copies the mouse pointer position into a Vector3 FSM variable, on entry and, with everyFrame
 * set, again on each update through a shared helper.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Transform)]
    [Tooltip("Gets the 3d position of the mouse pointer and stores it in a Vector3 Variable.")]
    public class GetMousePointerPosition : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the mouse position in a Vector3 variable.")]
        public FsmVector3 storePosition;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            storePosition = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            UpdateMousePosition();

            if (!everyFrame)
            {
                // Finishing here keeps OnUpdate from running, so the position is read only once.
                Finish();
            }
        }

        public override void OnUpdate()
        {
            UpdateMousePosition();
        }

        private void UpdateMousePosition()
        {
            if (storePosition != null)
            {
                // Input.mousePosition is in screen pixels, with z always 0.
                storePosition.Value = Input.mousePosition;
            }
        }
    }
}
