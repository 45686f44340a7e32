/*
 * Switches the application between full screen and windowed mode by writing a Bool to
 * Screen.fullScreen. This happens once on entering the state, or again each frame when everyFrame
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UnityObject)]
    [Tooltip("Sets the screen mode to full screen or windowed mode based on a boolean value.")]
    public class SetFullScreenMode : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The boolean value to set the full screen mode. True for full screen, false for windowed mode.")]
        public FsmBool isFullScreen;

        [Tooltip("Repeat every frame. Useful if the value is subject to change over time.")]
        public bool everyFrame;

        public override void Reset()
        {
            isFullScreen = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            SetFullScreen();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            SetFullScreen();
        }

        private void SetFullScreen()
        {
            // With everyFrame set, the same value is assigned again each frame. The Reset default
            // of false selects windowed mode.
            Screen.fullScreen = isFullScreen.Value;
        }
    }
}
