/*
 * Watches a list of UI Buttons and sends sendEvent when the pointer leaves a button it was over at
 * the previous check. Each check raycasts the mouse position through the current EventSystem once
 * per button and compares the result with that button's flag in isMouseOver. OnEnter sizes the
 * flags and runs the first check, and OnUpdate repeats it each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GUI)]
    [Tooltip("Sends an event when the mouse leaves a specified UI Button.")]
    public class SendEventForUiButtonMultiForLeft : FsmStateAction
    {
        [RequiredField]
        [Tooltip("List of UI Buttons to monitor.")]
        public FsmGameObject[] uiButtons;

        [Tooltip("Event to send when the mouse leaves the button.")]
        public FsmEvent sendEvent;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        /// <summary>
        /// One flag per uiButtons slot. Slots holding null, or an object without a Button, are
        /// skipped before their flag is written, so those flags stay false and never send.
        /// </summary>
        private bool[] isMouseOver;

        public override void Reset()
        {
            uiButtons = null;
            sendEvent = null;
            everyFrame = false;
            isMouseOver = null;
        }

        public override void OnEnter()
        {
            isMouseOver = new bool[uiButtons.Length];
            // The first check only records which buttons are under the pointer. A leave can only
            // be seen on a later frame, so the action keeps watching in OnUpdate.
            DoCheckMouseLeave();
        }

        public override void OnUpdate()
        {
            DoCheckMouseLeave();
        }

        private void DoCheckMouseLeave()
        {
            for (int i = 0; i < uiButtons.Length; i++)
            {
                FsmGameObject uiButton = uiButtons[i];

                if (uiButton.Value == null)
                    continue;

                UnityEngine.UI.Button button = uiButton.Value.GetComponent<UnityEngine.UI.Button>();

                if (button == null)
                    continue;

                bool isCurrentlyOver = IsPointerOverGameObject(button.gameObject);

                // Example: the flag is true from the last frame and the pointer is now off the
                // button, so the event is sent once. On the next frame the flag is false, so
                // nothing more is sent until the pointer returns and leaves again.
                if (isMouseOver[i] && !isCurrentlyOver)
                {
                    // Mouse has left this button
                    Fsm.Event(sendEvent);

                    // Without everyFrame the action is done once it has sent one leave.
                    if (!everyFrame)
                    {
                        Finish();
                    }
                }

                isMouseOver[i] = isCurrentlyOver;
            }
        }

        /// <summary>
        /// True only when go itself is among the UI raycast hits at the mouse position; a hit on a
        /// child graphic alone does not count.
        /// </summary>
        private bool IsPointerOverGameObject(GameObject go)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            foreach (var result in results)
            {
                if (result.gameObject == go)
                    return true;
            }

            return false;
        }
    }
}
