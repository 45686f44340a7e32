/*
 * Enables or disables a Collider on a given GameObject once on entering the state, then finishes.
 * A missing object or collider only logs a warning.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Physics)]
    [Tooltip("Enable or disable the collider of a specified GameObject.")]
    public class SetGameObjectColliderSwitch : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that contains the collider.")]
        public FsmGameObject gameObject;

        [Tooltip("Set to True to enable, False to disable.")]
        public FsmBool enableCollider;

        public override void Reset()
        {
            gameObject = null;
            enableCollider = null;
        }

        public override void OnEnter()
        {
            if (gameObject.Value != null)
            {
                // GetComponent returns a single Collider, so on a GameObject with several
                // colliders only that one is switched.
                Collider collider = gameObject.Value.GetComponent<Collider>();
                if (collider != null)
                {
                    collider.enabled = enableCollider.Value;
                }
                else
                {
                    LogWarning("The specified GameObject does not have a collider component.");
                }
            }
            else
            {
                LogWarning("GameObject is null.");
            }
            // Reached on every path, so this action never keeps the state waiting.
            Finish();
        }
    }
}
