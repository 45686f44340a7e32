/*
 * Sets a UI Button's interactable flag on entering the state and can restore the earlier value on
 * leaving it. OnEnter saves the old value in originalValue before writing. OnExit writes it back
 * only when resetOnExit is true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Sets the Interactable state of a UI Button.")]
    public class SetButtonInteractable : ComponentAction<Button>
    {
        [RequiredField]
        [CheckForComponent(typeof(Button))]
        [Tooltip("The GameObject with the UI Button component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Set Interactable to true (ON) or false (OFF).")]
        public FsmBool interactable;

        [Tooltip("Reset when exiting this state.")]
        public FsmBool resetOnExit;

        /// <summary>
        /// Holds the flag as it was before OnEnter changed it. Only OnExit reads it.
        /// </summary>
        private bool originalValue;

        public override void Reset()
        {
            gameObject = null;
            interactable = true;
            resetOnExit = null;
        }

        public override void OnEnter()
        {
            // UpdateCache, from the ComponentAction base, resolves the Button into
            // cachedComponent. When it fails, the action finishes without touching any button.
            if (!UpdateCache(Fsm.GetOwnerDefaultTarget(gameObject)))
            {
                Finish();
                return;
            }

            originalValue = cachedComponent.interactable;
            DoSetButtonInteractable();

            // When resetOnExit is true the action is left unfinished, and OnExit restores the flag
            // when the state is left.
            if (!resetOnExit.Value)
            {
                Finish();
            }
        }

        public override void OnExit()
        {
            if (resetOnExit.Value && cachedComponent != null)
            {
                cachedComponent.interactable = originalValue;
            }
        }

        private void DoSetButtonInteractable()
        {
            if (cachedComponent != null)
            {
                cachedComponent.interactable = interactable.Value;
            }
        }
    }
}
