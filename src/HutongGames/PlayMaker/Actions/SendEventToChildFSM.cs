/*
 * Sends one event to an FSM on a child of the target GameObject, found by name through
 * Transform.Find, and then finishes in the same frame. Each lookup step stops there if it finds
 * nothing; every step but the first logs a warning.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Send an Event to a specific FSM on a child GameObject.")]
    public class SendEventToChildFSM : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to use.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the child GameObject.")]
        public FsmString childObjectName;

        [RequiredField]
        [Tooltip("The name of the FSM on the child GameObject.")]
        public FsmString fsmName;

        [RequiredField]
        [Tooltip("The event to send.")]
        public FsmEvent sendEvent;

        public override void Reset()
        {
            gameObject = null;
            childObjectName = null;
            fsmName = null;
            sendEvent = null;
        }

        public override void OnEnter()
        {
            DoSendEvent();
            Finish();
        }

        private void DoSendEvent()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target returns without any warning.
            if (go == null)
            {
                return;
            }

            Transform child = go.transform.Find(childObjectName.Value);
            if (child == null)
            {
                LogWarning("Child GameObject not found: " + childObjectName.Value);
                return;
            }

            // Only the PlayMakerFSM that GetComponent returns is checked. If its name differs from
            // fsmName, a warning is logged and no other FSM on the child is tried.
            PlayMakerFSM fsm = child.GetComponent<PlayMakerFSM>();
            if (fsm == null)
            {
                LogWarning("No FSM found on child GameObject: " + childObjectName.Value);
                return;
            }

            if (fsm.FsmName != fsmName.Value)
            {
                LogWarning("FSM name does not match: " + fsmName.Value);
                return;
            }

            fsm.Fsm.Event(sendEvent);
        }
    }
}
