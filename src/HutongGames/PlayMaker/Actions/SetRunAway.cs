/*
 * Sends a NavMeshAgent on the NPC away from fromPoint by runDistance, then waits for the agent to
 * arrive. OnEnter computes a point along the line from fromPoint through the NPC and snaps it to
 * the nearest NavMesh position. It then sets that position as the destination, and OnUpdate polls
 * the agent each frame until it stops. onComplete is sent only on arrival; every failure path
 * finishes without sending it.
 */
using UnityEngine;
using UnityEngine.AI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.AI)]
    [Tooltip("Make an NPC character run away from a specified point by a certain distance using NavMesh.")]
    public class SetRunAway : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that will run away.")]
        public FsmOwnerDefault npc;

        [Tooltip("The point from which the NPC will run away.")]
        public FsmVector3 fromPoint;

        [Tooltip("The distance the NPC will run away.")]
        public FsmFloat runDistance;

        [Tooltip("The event to send when the NPC has reached the run away location.")]
        public FsmEvent onComplete;

        /// <summary>
        /// Cached in OnEnter and read every frame by OnUpdate.
        /// </summary>
        private NavMeshAgent agent;
        private Vector3 runAwayTarget;

        public override void Reset()
        {
            npc = null;
            fromPoint = null;
            runDistance = 10f;
            onComplete = null;
        }

        public override void OnEnter()
        {
            GameObject npcGameObject = Fsm.GetOwnerDefaultTarget(npc);
            if (npcGameObject == null)
            {
                Finish();
                return;
            }

            agent = npcGameObject.GetComponent<NavMeshAgent>();
            if (agent == null)
            {
                Finish();
                return;
            }

            // The direction points from fromPoint toward the NPC. If the NPC stands exactly on
            // fromPoint, normalizing the zero vector gives zero and the target becomes its current
            // position.
            Vector3 direction = (npcGameObject.transform.position - fromPoint.Value).normalized;
            // Example: with the NPC at (0, 0, 0), fromPoint at (3, 0, 4) and runDistance 10, the
            // direction is (-0.6, 0, -0.8) and the target is (-6, 0, -8).
            runAwayTarget = npcGameObject.transform.position + direction * runDistance.Value;

            NavMeshHit hit;
            // The search radius is runDistance itself. If no NavMesh point lies within that
            // distance of the target, the action gives up.
            if (NavMesh.SamplePosition(runAwayTarget, out hit, runDistance.Value, NavMesh.AllAreas))
            {
                agent.SetDestination(hit.position);
            }
            else
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Arrival needs the path to be computed and the remaining distance to be within the
            // agent's stopping distance.
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                // This second test waits until the agent has either dropped its path or come to a
                // full stop, so the event is not sent while it is still moving.
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    Fsm.Event(onComplete);
                    Finish();
                }
            }
        }
    }
}
