/*
 * Sends a NavMeshAgent on the chosen character toward a fixed point and waits for it to get there.
 * OnEnter looks up the character and its agent and checks that the agent is on a NavMesh. It then
 * applies speed and stopping distance and sets the destination, keeping the agent in a field for
 * later frames. OnUpdate polls the agent; once no path is pending and the remaining distance is
 * within the stopping distance, it halts the agent, sends arrivedEvent and finishes. OnExit stops
 * the agent whenever the state is left.
 */
using UnityEngine;
using UnityEngine.AI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.AI)]
    [Tooltip("Patrol a character to a specified destination using NavMesh.")]
    public class PatrolToDestination : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The character to patrol.")]
        public FsmOwnerDefault character;

        [RequiredField]
        [Tooltip("The destination to patrol to.")]
        public FsmVector3 destination;

        [RequiredField]
        [Tooltip("The speed of the character.")]
        public FsmFloat speed;

        [RequiredField]
        [Tooltip("The distance within which the character is considered to have reached the destination.")]
        public FsmFloat stoppingDistance;

        [Tooltip("Event to send when the character reaches the destination.")]
        public FsmEvent arrivedEvent;

        /// <summary>
        /// Set in OnEnter and read by OnUpdate and OnExit.
        /// </summary>
        private NavMeshAgent navMeshAgent;
        private GameObject characterGameObject;

        public override void Reset()
        {
            character = null;
            destination = null;
            // Plain numbers convert to FsmFloat values here, giving a default speed of 3.5 and a
            // stopping distance of 0.5.
            speed = 3.5f;
            stoppingDistance = 0.5f;
            arrivedEvent = null;
        }

        public override void OnEnter()
        {
            characterGameObject = Fsm.GetOwnerDefaultTarget(character);
            if (characterGameObject == null)
            {
                Finish();
                return;
            }

            navMeshAgent = characterGameObject.GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                Debug.LogError("NavMeshAgent component is missing on the specified character.");
                Finish();
                return;
            }

            if (!navMeshAgent.isOnNavMesh)
            {
                Debug.LogError("The character is not on a NavMesh.");
                Finish();
                return;
            }

            // Cleared first because an arrival or OnExit on an earlier run leaves the agent
            // stopped.
            navMeshAgent.isStopped = false;
            navMeshAgent.speed = speed.Value;
            navMeshAgent.stoppingDistance = stoppingDistance.Value;
            navMeshAgent.SetDestination(destination.Value);
        }

        public override void OnUpdate()
        {
            if (navMeshAgent == null)
            {
                Finish();
                return;
            }

            // pathPending is checked first so a path still being computed does not count as
            // arrival; with a stopping distance of 0.5, the action ends once 0.5 or less remains.
            if (!navMeshAgent.pathPending && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                if (navMeshAgent.isOnNavMesh)
                {
                    navMeshAgent.isStopped = true;
                    // Speed is zeroed as well as stopped; OnEnter assigns it again on the next
                    // entry.
                    navMeshAgent.speed = 0f;
                }
                Fsm.Event(arrivedEvent);
                Finish();
            }
        }

        public override void OnExit()
        {
            if (navMeshAgent != null && navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.isStopped = true;
            }
        }
    }
}
