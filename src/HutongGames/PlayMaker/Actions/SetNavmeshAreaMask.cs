/*
 * Sets the area mask of a NavMeshAgent on a resolved GameObject to a single area chosen by index.
 * A missing object or agent logs a warning and leaves the agent unchanged.
 */
using UnityEngine;
using UnityEngine.AI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Navigation)]
    [Tooltip("Set the NavMeshAgent's AreaMask of a specified GameObject.")]
    public class SetNavmeshAreaMask : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the NavMeshAgent component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The layer to set as the new AreaMask.")]
        public FsmInt newAreaMask;

        public override void Reset()
        {
            gameObject = null;
            newAreaMask = null;
        }

        public override void OnEnter()
        {
            GameObject target = Fsm.GetOwnerDefaultTarget(gameObject);
            if (target == null)
            {
                Debug.LogWarning("GameObject is null!");
                return;
            }

            NavMeshAgent agent = target.GetComponent<NavMeshAgent>();
            if (agent == null)
            {
                Debug.LogWarning("NavMeshAgent component not found on GameObject!");
                return;
            }

            // The index becomes one bit: a newAreaMask of 3 gives 1 << 3 = 8, so only area 3 stays
            // walkable and every other area bit is cleared.
            agent.areaMask = 1 << newAreaMask.Value;
            Finish();
        }
    }
}
