/*
 * Enables or disables one PlayMakerFSM component on a resolved GameObject, chosen by its FSM name,
 * and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Sets the state of a specified PlaymakerFSM component to True or False.")]
    public class SetPlaymakerFsmTrueOrFalse : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that contains the PlaymakerFSM component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the PlaymakerFSM component.")]
        public FsmString fsmName;

        [RequiredField]
        [Tooltip("The state to set (True or False).")]
        public FsmBool state;

        public override void Reset()
        {
            gameObject = null;
            fsmName = "";
            state = false;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            // Only components on this object are searched, not those on its children.
            PlayMakerFSM[] fsmComponents = go.GetComponents<PlayMakerFSM>();
            foreach (var fsm in fsmComponents)
            {
                // The comparison is exact and case-sensitive. When no name matches, nothing
                // changes and no warning is logged.
                if (fsm.FsmName == fsmName.Value)
                {
                    fsm.enabled = state.Value;
                    // Stops at the first match, so when several FSMs share a name, only the first
                    // one GetComponents returns is switched.
                    break;
                }
            }

            Finish();
        }
    }
}
