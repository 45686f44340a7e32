/*
 * Picks the entry in vector3Positions nearest to the owner GameObject's world position and stores
 * it in closestVector3. The search and Finish both happen in the frame the state is entered.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Selects the Vector3 from a list that is closest to a specified GameObject's position.")]
    public class SelectVector3ForPosition : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to compare distances to.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The list of Vector3 positions to compare.")]
        public FsmVector3[] vector3Positions;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the closest Vector3 position.")]
        public FsmVector3 closestVector3;

        public override void Reset()
        {
            gameObject = null;
            vector3Positions = null;
            closestVector3 = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target returns early, so no result is stored.
            if (go == null) return;

            Vector3 targetPosition = go.transform.position;

            // Starting at infinity lets the first position win. An empty array stores
            // Vector3.zero.
            float closestDistance = Mathf.Infinity;
            Vector3 closestPosition = Vector3.zero;

            foreach (FsmVector3 position in vector3Positions)
            {
                float distance = Vector3.Distance(targetPosition, position.Value);
                // The strict less-than keeps the first of equally near points: with distances 4,
                // 2, 2 the second entry is stored.
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPosition = position.Value;
                }
            }

            closestVector3.Value = closestPosition;
            Finish();
        }
    }
}
