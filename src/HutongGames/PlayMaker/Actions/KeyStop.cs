/*
 * Clears Unity's input axes and buttons with Input.ResetInputAxes. It does this once on entry, or
 * every frame while the state is active when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Input)]
    [Tooltip("Disables all key input.")]
    public class KeyStop : FsmStateAction
    {
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DisableInput();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                DisableInput();
            }
        }

        private void DisableInput()
        {
            // The reset lasts only for the current frame, so blocking input over time needs
            // everyFrame.
            Input.ResetInputAxes();

        }

        public override void OnExit()
        {
            
        }
    }
}
