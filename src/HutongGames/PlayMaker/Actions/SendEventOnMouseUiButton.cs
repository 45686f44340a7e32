/*
 * Sends an event each time the mouse pointer moves onto a UI Button's rectangle, once per entry
 * rather than every frame. OnEnter resolves the Button from the owner-default target and clears
 * the hover flag. OnUpdate then tests the mouse position against the button's RectTransform each
 * frame and sends only on the frame the flag turns from false to true.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine.EventSystems;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sends an event when the mouse hovers over a specified UI Button.")]
    public class SendEventOnMouseUiButton : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UnityEngine.UI.Button))]
        [Tooltip("The UI Button to detect mouse hover.")]
        public FsmOwnerDefault uiButton;

        [Tooltip("Event to send when the mouse hovers over the UI Button.")]
        public FsmEvent sendEvent;

        private UnityEngine.UI.Button button;
        /// <summary>
        /// True while the pointer is inside the rect. Setting it back to false when the pointer
        /// leaves is what lets the next entry send again.
        /// </summary>
        private bool isMouseOver;

        public override void Reset()
        {
            uiButton = null;
            sendEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(uiButton);
            if (go != null)
            {
                button = go.GetComponent<UnityEngine.UI.Button>();
            }

            isMouseOver = false;
        }

        public override void OnUpdate()
        {
            // With no target, or no Button on it, the action stays active but does nothing.
            if (button == null)
                return;

            Vector2 mousePosition = Input.mousePosition;

            // Check if the mouse is within the button's rect transform, seen through the canvas's
            // camera, or none on a Screen Space Overlay canvas
            Canvas canvas = button.GetComponentInParent<Canvas>();
            Camera eventCamera = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            if (RectTransformUtility.RectangleContainsScreenPoint(button.GetComponent<RectTransform>(), mousePosition, eventCamera))
            {
                if (!isMouseOver)
                {
                    isMouseOver = true;
                    Fsm.Event(sendEvent);
                }
            }
            else
            {
                isMouseOver = false;
            }
        }
    }
}
