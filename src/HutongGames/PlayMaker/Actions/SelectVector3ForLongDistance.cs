/*
 * Finds which of a set of Vector3 positions lies farthest from the owner GameObject's current
 * world position and writes it to storeResult. This runs once on entry, or on every frame when
 * everyFrame is set. Each pass starts from scratch, rereading the target and its position into
 * fields before scanning the array.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Stores the Vector3 that is farthest away from the GameObject's position.")]
    public class SelectVector3ForLongDistance : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to measure distance from.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The array of Vector3 positions to choose from.")]
        public FsmVector3[] positions;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the farthest Vector3 in a variable.")]
        public FsmVector3 storeResult;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private GameObject go;
        private Vector3 goPosition;

        public override void Reset()
        {
            gameObject = null;
            positions = new FsmVector3[3];
            storeResult = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoFindFarthestVector3();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoFindFarthestVector3();
        }

        private void DoFindFarthestVector3()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            // With no target object the pass returns without writing storeResult, so the variable
            // keeps its last value.
            if (go == null)
            {
                return;
            }

            goPosition = go.transform.position;

            // Starting at float.MinValue lets the first position win, since every distance is at
            // least zero. An empty positions array stores Vector3.zero.
            float maxDistance = float.MinValue;
            Vector3 farthestPosition = Vector3.zero;

            foreach (var position in positions)
            {
                float distance = Vector3.Distance(goPosition, position.Value);
                // The strict greater-than keeps the earlier entry on ties: with distances 5, 8, 8
                // the second position is stored.
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    farthestPosition = position.Value;
                }
            }

            storeResult.Value = farthestPosition;
        }
    }
}
