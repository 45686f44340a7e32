/*
 * Keeps one entry of a list of GameObjects as the chosen active one and switches the rest off; it
 * only deactivates and never calls SetActive(true). Each run scans the list in order and picks the
 * first entry that is assigned, active and not already remembered. It remembers that entry,
 * deactivates every other assigned entry and stops scanning.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Activates one GameObject and deactivates the others.
    /// </summary>
    [ActionCategory(ActionCategory.Effects)]
    [Tooltip("Activate one GameObject and deactivate others.")]
    public class ActivateOneDeactivateOthers : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObjects to activate or deactivate.")]
        public FsmGameObject[] gameObjects;

        [Tooltip("Activate the GameObject every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Persists between runs, so an entry handled once is skipped later. With A and B active,
        /// the first run keeps A and turns off B; only if other code reactivates B does a later run
        /// keep B and turn off A.
        /// </summary>
        GameObject lastActivated;

        public override void Reset()
        {
            gameObjects = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            ActivateOne();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            ActivateOne();
        }

        void ActivateOne()
        {
            foreach (FsmGameObject fsmGO in gameObjects)
            {
                if (fsmGO.Value != null && fsmGO.Value.activeSelf && fsmGO.Value != lastActivated)
                {
                    lastActivated = fsmGO.Value;
                    foreach (FsmGameObject go in gameObjects)
                    {
                        if (go.Value != null && go.Value != fsmGO.Value)
                        {
                            go.Value.SetActive(false);
                        }
                    }
                    break;
                }
            }
        }
    }
}
