/*
 * Measures the distance from a resolved GameObject to each object in a list and stores the
 * position of the nearest one. An unresolved source skips the search and leaves closestPosition
 * unchanged.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Vector3)]
    [Tooltip("Stores the position of the closest GameObject to a specified GameObject.")]
    public class SetPositionForMultiGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to compare distances from.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The GameObjects to compare distances to.")]
        public FsmGameObject[] gameObjects;

        [Tooltip("Store the closest GameObject's position in a Vector3 variable.")]
        [UIHint(UIHint.Variable)]
        public FsmVector3 closestPosition;

        public override void Reset()
        {
            gameObject = null;
            gameObjects = new FsmGameObject[1];
            closestPosition = null;
        }

        public override void OnEnter()
        {
            GameObject owner = Fsm.GetOwnerDefaultTarget(gameObject);
            if (owner == null)
            {
                Finish();
                return;
            }

            // Starting at infinity lets the first non-null object always become the current
            // closest one.
            float closestDistance = Mathf.Infinity;
            Vector3 closestPos = Vector3.zero;

            foreach (var go in gameObjects)
            {
                if (go.Value == null) continue;

                Vector3 objPos = go.Value.transform.position;
                float distance = Vector3.Distance(owner.transform.position, objPos);

                // Strict less-than keeps the earlier entry on a tie. For example, seen from (0, 0,
                // 0), objects at (3, 4, 0) and (1, 0, 0) lie at distances 5 and 1, so (1, 0, 0) is
                // stored.
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPos = objPos;
                }
            }

            // When every entry is null or the list is empty, this writes Vector3.zero, which looks
            // the same as a real object at the origin.
            closestPosition.Value = closestPos;

            Finish();
        }
    }
}
