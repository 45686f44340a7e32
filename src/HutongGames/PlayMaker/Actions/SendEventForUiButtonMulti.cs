/*
 * Checks each listed GameObject that carries a Button and sends sendEvent for every one the
 * pointer is over, according to an EventSystem raycast at the mouse position. There is no
 * remembered flag, so with everyFrame the event fires on each update while the pointer stays over
 * a button. Without everyFrame the action checks once on entry and finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sends an event when the mouse is over a specified UI Button.")]
    public class SendEventForUiButtonMulti : FsmStateAction
    {
        [RequiredField]
        [Tooltip("List of UI Buttons to monitor.")]
        public FsmGameObject[] uiButtons;

        [Tooltip("Event to send when the mouse is over the button.")]
        public FsmEvent sendEvent;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        public override void Reset()
        {
            uiButtons = null;
            sendEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoCheckMouseOver();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoCheckMouseOver();
        }

        private void DoCheckMouseOver()
        {
            foreach (var uiButton in uiButtons)
            {
                // Empty slots and objects without a Button component are skipped without any
                // error.
                if (uiButton.Value == null)
                    continue;

                var button = uiButton.Value.GetComponent<Button>();
                if (button == null)
                    continue;

                // Each listed button makes its own raycast and the loop does not stop at the first
                // hit. Overlapping buttons under the pointer therefore each send the event in the
                // same pass.
                if (IsPointerOverGameObject(button.gameObject))
                {
                    Fsm.Event(sendEvent);
                }
            }
        }

        /// <summary>
        /// The button's own GameObject must be among the raycast hits. Hits on its children alone
        /// do not count.
        /// </summary>
        private bool IsPointerOverGameObject(GameObject go)
        {
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = Input.mousePosition;

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, results);

            foreach (RaycastResult result in results)
            {
                if (result.gameObject == go)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
