/*
 * Enables or disables the NavMeshAgent component on a resolved GameObject according to a bool,
 * then finishes. With no target it finishes silently; a target without an agent logs a warning
 * first.
 */
using UnityEngine;
using UnityEngine.AI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Navigation)]
    [Tooltip("Enable or disable NavMesh for a specified GameObject.")]
    public class SetNavmeshTrueOrFalse : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to enable or disable NavMesh for.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Set to True to enable NavMesh, False to disable.")]
        public FsmBool enableNavMesh;

        /// <summary>
        /// Used only within OnEnter and fetched again on every entry.
        /// </summary>
        private NavMeshAgent navMeshAgent;

        public override void Reset()
        {
            gameObject = null;
            enableNavMesh = true;
        }

        public override void OnEnter()
        {
            GameObject target = Fsm.GetOwnerDefaultTarget(gameObject);
            if (target == null)
            {
                Finish();
                return;
            }

            navMeshAgent = target.GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                Debug.LogWarning("No NavMeshAgent found on GameObject: " + target.name);
                Finish();
                return;
            }

            // Toggles only the agent component's enabled flag; the GameObject and its other
            // components stay as they are.
            navMeshAgent.enabled = enableNavMesh.Value;

            Finish();
        }
    }
}
