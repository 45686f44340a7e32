/*
 * Sends eventToSend when the left mouse button goes down over an active, interactable UI Button.
 * OnEnter finds the Button and adds a listener that OnExit removes, but the event comes from
 * OnUpdate's own screen-point test against the button's rectangle, not from that listener. The
 * action never calls Finish, so it keeps watching until the state exits.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sends an event when a UI Button is clicked.")]
    public class ClickUiButtonForEvent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Button UI component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The event to send when the button is clicked.")]
        public FsmEvent eventToSend;

        private Button button;

        public override void Reset()
        {
            gameObject = null;
            eventToSend = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                button = go.GetComponent<Button>();
                if (button != null)
                {
                    // Each entry adds one listener, and the removal in OnExit matches it, so
                    // repeated entries do not stack listeners.
                    button.onClick.AddListener(OnClick);
                }
                else
                {
                    Debug.LogWarning("GameObject does not have a Button component.");
                }
            }
            else
            {
                Debug.LogWarning("GameObject is null.");
            }
        }

        public override void OnUpdate()
        {
            // Fires on the frame the mouse button is pressed, not released. Only the button's
            // rectangle is tested, so anything drawn on top of the button does not block it.
            if (Input.GetMouseButtonDown(0))
            {
                if (button != null && button.IsActive() && button.interactable)
                {
                    Vector2 mousePosition = Input.mousePosition;
                    RectTransform rectTransform = button.transform as RectTransform;
                    // The canvas's camera, or none on a Screen Space Overlay canvas.
                    Canvas canvas = button.GetComponentInParent<Canvas>();
                    Camera eventCamera = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
                    // The rectangle is tested in screen space using the camera chosen above. A
                    // button without a RectTransform sends nothing.
                    if (rectTransform != null && RectTransformUtility.RectangleContainsScreenPoint(rectTransform, mousePosition, eventCamera))
                    {
                        Fsm.Event(eventToSend);
                    }
                }
            }
        }

        public override void OnExit()
        {
            if (button != null)
            {
                button.onClick.RemoveListener(OnClick);
            }
        }

        private void OnClick()
        {
        }
    }
}
