using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.System)]
    [Tooltip("Detects if the application is quitting and sends an event. Can be set to check every frame.")]
    public class GetQuitGameSendEvent : FsmStateAction
    {
        [Tooltip("Event to send when the application is quitting.")]
        public FsmEvent quitEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Set only by the quit callback and never cleared afterwards.
        /// </summary>
        private bool isQuitting;

        public override void Reset()
        {
            quitEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            // Added on each entry, as OnExit removes it on each state exit.
            Application.quitting += OnApplicationQuit;

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // The quit callback only raises a flag; the FSM event is sent from here, inside the
            // FSM's own update.
            if (isQuitting)
            {
                Fsm.Event(quitEvent);
                Finish();
            }
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
            // With everyFrame off the action has finished and OnUpdate no longer runs, so the event
            // is sent from here.
            if (!everyFrame)
            {
                Fsm.Event(quitEvent);
            }
        }

        public override void OnExit()
        {
            Application.quitting -= OnApplicationQuit;
        }
    }
}
