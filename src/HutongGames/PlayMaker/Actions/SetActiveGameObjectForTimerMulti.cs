/*
 * Repeatedly activates every GameObject in an array after a random delay between minDelay and
 * maxDelay. OnEnter draws the first delay. OnUpdate counts it down with scaled frame time and
 * activates the objects when it reaches zero. On the following frame it draws a new delay, so the
 * cycle repeats while the state is active and the action never finishes by itself.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Activate specified game objects at random intervals within a specified range.")]
    public class SetActiveGameObjectForTimerMulti : FsmStateAction
    {
        [ArrayEditor(VariableType.GameObject)]
        [Tooltip("The game objects to activate.")]
        public FsmArray gameObjects;

        [RequiredField]
        [Tooltip("The minimum delay in seconds.")]
        public FsmFloat minDelay;

        [RequiredField]
        [Tooltip("The maximum delay in seconds.")]
        public FsmFloat maxDelay;

        private float timer;
        /// <summary>
        /// True only for the single frame between an activation and the next draw of the delay.
        /// </summary>
        private bool activated;

        public override void Reset()
        {
            gameObjects = null;
            minDelay = 1f;
            maxDelay = 2f;
        }

        public override void OnEnter()
        {
            timer = Random.Range(minDelay.Value, maxDelay.Value);
            activated = false;
        }

        public override void OnUpdate()
        {
            if (!activated)
            {
                timer -= Time.deltaTime;
                if (timer <= 0f)
                {
                    ActivateGameObjects();
                    activated = true;
                }
            }
            else
            {
                timer = Random.Range(minDelay.Value, maxDelay.Value);
                activated = false;
            }
        }

        private void ActivateGameObjects()
        {
            foreach (var obj in gameObjects.Values)
            {
                // Array entries that are not GameObjects are skipped.
                if (obj is GameObject)
                {
                    GameObject go = obj as GameObject;
                    if (go != null)
                    {
                        go.SetActive(true);
                    }
                }
            }
        }
    }
}
