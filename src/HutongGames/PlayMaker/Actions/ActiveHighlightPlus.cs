/*
 * Enables or disables the HighlightEffect component on one GameObject, either once on entering the
 * state or, when everyFrame is set, again on every update. OnEnter and OnUpdate both call one
 * helper that looks the component up fresh on each call, so a component added or removed at
 * runtime is picked up.
 */
using UnityEngine;
using HighlightPlus;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Activate or deactivate Highlight Plus effect on a specified GameObject every frame.")]
    public class ActiveHighlightPlus : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to activate/deactivate Highlight Plus on.")]
        public FsmGameObject gameObject;

        [Tooltip("Activate or deactivate Highlight Plus.")]
        public FsmBool activate;

        [Tooltip("Repeat every frame. Useful if you're waiting for a key press or some other event.")]
        public FsmBool everyFrame;

        /// <summary>
        /// Overwritten on each call, so it only ever holds the most recent lookup.
        /// </summary>
        private HighlightEffect highlightEffect;

        public override void Reset()
        {
            gameObject = null;
            activate = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoActivateHighlightPlus();

            // Without everyFrame the action finishes after the first toggle. With it, OnUpdate
            // repeats the toggle each frame.
            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoActivateHighlightPlus();
        }

        private void DoActivateHighlightPlus()
        {
            if (gameObject.Value != null)
            {
                highlightEffect = gameObject.Value.GetComponent<HighlightEffect>();
                if (highlightEffect != null)
                {
                    highlightEffect.enabled = activate.Value;
                }
                else
                {
                    // With everyFrame set, a missing component or target logs this error on every
                    // frame.
                    Debug.LogError("HighlightEffect component not found on GameObject.");
                }
            }
            else
            {
                Debug.LogError("GameObject not specified.");
            }
        }
    }
}
