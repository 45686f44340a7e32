using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sends an event when the mouse is over the specified UI Panel and the left mouse button is clicked.")]
    public class UiPanelClickEvent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The UI Panel to detect mouse clicks on.")]
        public FsmGameObject uiPanel;

        [Tooltip("The event to send when the UI Panel is clicked.")]
        public FsmEvent sendEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private RectTransform uiPanelRectTransform;

        public override void Reset()
        {
            uiPanel = null;
            sendEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            if (uiPanel.Value != null)
            {
                uiPanelRectTransform = uiPanel.Value.GetComponent<RectTransform>();
            }

            // In single-shot mode the click is checked only in this one frame, so it catches only
            // a press that lands on the entry frame.
            if (!everyFrame)
            {
                CheckMouseClick();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Input.GetMouseButtonDown is true for just one frame, so the check has to run every
            // frame to see a press.
            if (everyFrame)
            {
                CheckMouseClick();
            }
        }

        private void CheckMouseClick()
        {
            if (uiPanelRectTransform == null)
            {
                return;
            }

            // Check if the mouse is over the UI Panel
            Vector2 localMousePosition;
            // The canvas's camera, or none on a Screen Space Overlay canvas.
            Canvas canvas = uiPanelRectTransform.GetComponentInParent<Canvas>();
            Camera eventCamera = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(uiPanelRectTransform, Input.mousePosition, eventCamera, out localMousePosition);

            // Check if the mouse is within the bounds of the UI Panel
            if (uiPanelRectTransform.rect.Contains(localMousePosition))
            {
                // Check for left mouse button click (use GetMouseButtonDown for a single click)
                if (Input.GetMouseButtonDown(0))
                {
                    Fsm.Event(sendEvent);
                }
            }
        }
    }
}
