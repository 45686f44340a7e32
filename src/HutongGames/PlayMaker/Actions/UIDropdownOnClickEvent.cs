/*
 * Sends an event whenever a UI Dropdown on the target reports a change through onValueChanged. It
 * adds a listener on entry and removes it on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sends an event when a UI Dropdown is clicked.")]
    public class UIDropdownOnClickEvent : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Dropdown))]
        [Tooltip("The GameObject with the UI Dropdown component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The event to send when the UI Dropdown is clicked.")]
        public FsmEvent sendEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private Dropdown dropdown;

        public override void Reset()
        {
            gameObject = null;
            sendEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                dropdown = go.GetComponent<Dropdown>();
                if (dropdown != null)
                {
                    dropdown.onValueChanged.AddListener(OnDropdownClick);
                }
                else
                {
                    LogError("Missing Dropdown component");
                }
            }

            // Finish leaves the listener attached, and only OnExit removes it, so events keep
            // coming after the action has finished.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // In every-frame mode this does nothing, and the listener alone sends events.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnExit()
        {
            if (dropdown != null)
            {
                // RemoveListener must be given the same method passed to AddListener, and using
                // OnDropdownClick in both keeps the pair matched.
                dropdown.onValueChanged.RemoveListener(OnDropdownClick);
            }
        }

        private void OnDropdownClick(int value)
        {
            // The selected index is ignored, and only the event is sent.
            Fsm.Event(sendEvent);
        }
    }
}
