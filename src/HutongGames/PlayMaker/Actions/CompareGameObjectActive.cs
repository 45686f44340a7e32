/*
 * Sends one of two events depending on whether a GameObject is active, then finishes; an empty
 * variable sends nothing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Compare if a specified GameObject is active or inactive and send corresponding events.")]
    public class CompareGameObjectActive : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to check for active state.")]
        public FsmGameObject gameObject;

        [Tooltip("Event to send if the GameObject is active.")]
        public FsmEvent gameObjectActiveEvent;

        [Tooltip("Event to send if the GameObject is inactive.")]
        public FsmEvent gameObjectInactiveEvent;

        public override void Reset()
        {
            gameObject = null;
            gameObjectActiveEvent = null;
            gameObjectInactiveEvent = null;
        }

        public override void OnEnter()
        {
            if (gameObject.Value != null)
            {
                // activeSelf is the object's own flag, so a child switched on under an inactive
                // parent still counts as active here.
                if (gameObject.Value.activeSelf)
                {
                    Fsm.Event(gameObjectActiveEvent);
                }
                else
                {
                    Fsm.Event(gameObjectInactiveEvent);
                }
            }

            Finish();
        }
    }
}
