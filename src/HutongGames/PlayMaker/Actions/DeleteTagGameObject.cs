/*
 * Destroys every active GameObject with the tag held in the FSM string on entering the state, then
 * finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Deletes all GameObjects with the specified tag.")]
    public class DeleteTagGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The tag of the GameObjects to delete.")]
        public FsmString tag;

        public override void Reset()
        {
            tag = null;
        }

        public override void OnEnter()
        {
            DeleteGameObjectsWithTag();
            Finish();
        }

        private void DeleteGameObjectsWithTag()
        {
            // An empty or null tag only logs a warning; OnEnter still calls Finish afterwards.
            if (string.IsNullOrEmpty(tag.Value))
            {
                Debug.LogWarning("Tag is not specified.");
                return;
            }

            GameObject[] objects = GameObject.FindGameObjectsWithTag(tag.Value);
            foreach (GameObject obj in objects)
            {
                // Destroy takes effect at the end of the current frame, not immediately.
                Object.Destroy(obj);
            }
        }
    }
}
