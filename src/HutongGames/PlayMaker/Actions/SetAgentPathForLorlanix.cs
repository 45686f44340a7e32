/*
 * Gives a NavMeshAgent on the target object a new destination once on entry. The action finishes
 * in the same frame on every path, including when no agent is found; the agent then moves by
 * itself.
 */
using UnityEngine;
using UnityEngine.AI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Navigation)]
    [Tooltip("Sets the destination of a NavMeshAgent to a specified Vector3 position.")]
    public class SetAgentPathForLorlanix : FsmStateAction
    {
        [CheckForComponent(typeof(NavMeshAgent))]
        [RequiredField]
        [Tooltip("The GameObject with the NavMeshAgent component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The destination position as a Vector3.")]
        public FsmVector3 destination;

        private NavMeshAgent agent;

        public override void Reset()
        {
            gameObject = null;
            destination = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            agent = go.GetComponent<NavMeshAgent>();
            if (agent == null)
            {
                // A missing agent is logged as an error, while a missing target object finishes
                // silently.
                LogError("Missing NavMeshAgent component on " + go.name);
                Finish();
                return;
            }

            SetDestination();
            Finish();
        }

        private void SetDestination()
        {
            // Only the destination is set here; path computation and movement are left to the
            // agent after this action has finished.
            if (agent != null && destination != null)
            {
                // Set the destination of the NavMeshAgent to the specified position
                agent.SetDestination(destination.Value);
            }
        }
    }
}
