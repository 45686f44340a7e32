using UnityEngine;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Adds a PointerExit entry to the target's EventTrigger on enter, and removes that entry on
    /// exit.
    /// </summary>
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sends an event when the mouse cursor moves outside a specified UI Button.")]
    public class SendEventOnMouseExitUIButton : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the UI Button component.")]
        public FsmOwnerDefault uiButton;

        [Tooltip("Event to send when the mouse cursor moves outside the UI Button.")]
        public FsmEvent sendEvent;

        private GameObject currentUIButton;
        private EventTrigger.Entry entry;

        public override void Reset()
        {
            uiButton = null;
            sendEvent = null;
        }

        public override void OnEnter()
        {
            currentUIButton = uiButton.OwnerOption == OwnerDefaultOption.UseOwner ? Owner : uiButton.GameObject.Value;

            if (currentUIButton != null)
            {
                // Attach an Event Trigger to the UI Button
                EventTrigger trigger = currentUIButton.GetComponent<EventTrigger>();
                // The EventTrigger is created when it is missing, so the target ends up with one
                // after the first enter.
                if (trigger == null)
                {
                    trigger = currentUIButton.AddComponent<EventTrigger>();
                }

                // Set up PointerExit event
                entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerExit;
                entry.callback.AddListener((data) => { OnPointerExitDelegate((PointerEventData)data); });
                // A new entry is added each time the state is entered. OnExit removes it again.
                trigger.triggers.Add(entry);
            }
            else
            {
                LogWarning("UI Button GameObject is null!");
            }
        }

        private void OnPointerExitDelegate(PointerEventData data)
        {
            // The mouse has exited the UI Button
            Fsm.Event(sendEvent);
        }

        public override void OnExit()
        {
            if (currentUIButton != null)
            {
                EventTrigger trigger = currentUIButton.GetComponent<EventTrigger>();
                if (trigger != null)
                {
                    // Only this action's entry goes; entries added by others stay.
                    trigger.triggers.Remove(entry);
                }
            }
        }

        public override string ErrorCheck()
        {
            // Only a missing explicit GameObject is flagged. The owner option is accepted without
            // checking for a Button.
            if (uiButton == null || uiButton.OwnerOption != OwnerDefaultOption.UseOwner && uiButton.GameObject.Value == null)
            {
                return "Specify a GameObject with the UI Button component.";
            }

            return "";
        }
    }
}
