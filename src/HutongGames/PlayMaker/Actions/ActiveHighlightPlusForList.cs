/*
 * Enables or disables the HighlightEffect component on each GameObject in a list, either once on
 * entry or on every update when everyFrame is set. Each pass walks the whole array and sets every
 * component it finds to the same activate value. For each entry that has no target or no component
 * it logs an error and carries on with the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using HighlightPlus;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Activate or deactivate Highlight Plus effect on a list of specified GameObjects.")]
    public class ActiveHighlightPlusForList : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObjects to activate/deactivate Highlight Plus on.")]
        public FsmGameObject[] gameObjects;

        [Tooltip("Activate or deactivate Highlight Plus on all GameObjects.")]
        public FsmBool activate;

        [Tooltip("Repeat every frame. Useful if you're waiting for a key press or some other event.")]
        public FsmBool everyFrame;

        /// <summary>
        /// Rebuilt on each pass so it holds just the components that were toggled in that pass.
        /// </summary>
        private List<HighlightEffect> highlightEffects;

        public override void Reset()
        {
            gameObjects = new FsmGameObject[0];
            activate = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoActivateHighlightPlus();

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
            // Created on the first pass and cleared on later ones, so one list object is reused
            // instead of being reallocated every frame.
            if (highlightEffects == null)
            {
                highlightEffects = new List<HighlightEffect>();
            }
            else
            {
                highlightEffects.Clear();
            }

            foreach (var gameObject in gameObjects)
            {
                if (gameObject.Value != null)
                {
                    var highlightEffect = gameObject.Value.GetComponent<HighlightEffect>();
                    if (highlightEffect != null)
                    {
                        highlightEffect.enabled = activate.Value;
                        highlightEffects.Add(highlightEffect);
                    }
                    else
                    {
                        // Includes the object's name so the failing entry in the list can be
                        // identified.
                        Debug.LogError($"HighlightEffect component not found on GameObject: {gameObject.Value.name}");
                    }
                }
                else
                {
                    Debug.LogError("GameObject not specified.");
                }
            }
        }
    }
}
