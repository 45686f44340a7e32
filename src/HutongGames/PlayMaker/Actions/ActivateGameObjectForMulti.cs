/*
 * Sets the active state of every GameObject in a fixed array to one shared flag and finishes on
 * the same frame it is entered.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Activate or deactivate multiple GameObjects.")]
    public class ActivateGameObjectForMulti : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObjects to activate or deactivate.")]
        public GameObject[] gameObjects;

        [Tooltip("Activate or deactivate the GameObjects.")]
        public FsmBool activate;

        public override void Reset()
        {
            gameObjects = new GameObject[0];
            activate = false;
        }

        public override void OnEnter()
        {
            foreach (var obj in gameObjects)
            {
                // Empty array slots are skipped, so a partly filled list still works, and an empty
                // array simply finishes.
                if (obj != null)
                {
                    obj.SetActive(activate.Value);
                }
            }

            Finish();
        }
    }
}
