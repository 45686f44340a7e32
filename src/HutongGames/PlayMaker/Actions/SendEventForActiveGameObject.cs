/*
 * Watches one GameObject's own active flag and fires an event when it goes from active to
 * inactive. OnEnter records the starting state without finishing. OnUpdate compares the flag each
 * frame, stores any change, and sends the event only when the flag changes to inactive. A change
 * to active is recorded silently, so an object that is inactive at entry must become active and
 * then inactive before the event fires.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Level)]
    [Tooltip("Sends an event when the specified GameObject becomes inactive.")]
    public class SendEventForActiveGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to watch for becoming inactive.")]
        public FsmGameObject gameObject;

        [Tooltip("Event to send when the GameObject becomes inactive.")]
        public FsmEvent sendEvent;

        [Tooltip("Repeat every frame. Useful if you want to wait for the GameObject to become inactive.")]
        public bool everyFrame;

        private bool isGameObjectActive;

        public override void Reset()
        {
            gameObject = null;
            sendEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            if (gameObject.Value != null)
            {
                isGameObjectActive = gameObject.Value.activeSelf;
            }
        }

        public override void OnUpdate()
        {
            if (gameObject.Value != null && gameObject.Value.activeSelf != isGameObjectActive)
            {
                isGameObjectActive = gameObject.Value.activeSelf;
                if (!isGameObjectActive)
                {
                    Fsm.Event(sendEvent);
                    // With everyFrame set, the action keeps watching and fires again on every
                    // later deactivation.
                    if (!everyFrame)
                    {
                        Finish();
                    }
                }
            }
        }
    }
}
