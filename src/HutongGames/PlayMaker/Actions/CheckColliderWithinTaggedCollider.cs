/*
 * Sends withinColliderEvent when the centre of the target's Collider bounds lies inside the bounds
 * of any Collider on an active object with a tag. CheckColliderWithinTag searches and tests once
 * on entry and, with everyFrame, every frame after. No event is sent when the target is outside
 * all of them.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Checks if a specified object's collider is within the collider of objects with a specified tag.")]
    public class CheckColliderWithinTaggedCollider : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to check.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The tag of the colliders to check against.")]
        public FsmString tag;

        [Tooltip("Event to send if the specified object's collider is within the colliders with the specified tag.")]
        public FsmEvent withinColliderEvent;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        private GameObject go;

        public override void Reset()
        {
            gameObject = null;
            tag = "Untagged";
            withinColliderEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CheckColliderWithinTag();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CheckColliderWithinTag();
        }

        private void CheckColliderWithinTag()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                return; // Wait until the GameObject is available
            }

            // Only active tagged objects are found, each contributing its first Collider; those
            // without one are left out.
            Collider[] taggedColliders = GameObject.FindGameObjectsWithTag(tag.Value)
                                                   .Select(obj => obj.GetComponent<Collider>())
                                                   .Where(col => col != null)
                                                   .ToArray();

            // A target without a Collider is within none.
            Collider goCollider = go.GetComponent<Collider>();
            foreach (Collider collider in taggedColliders)
            {
                Bounds taggedBounds = collider.bounds;
                // Only the centre is tested, so a target half outside still counts. Tagged bounds
                // centred at 0 with size 2 contain a centre at x = 0.5 but not one at x = 1.5. A
                // tagged target contains its own centre, so the event always fires for it.
                if (goCollider != null && taggedBounds.Contains(goCollider.bounds.center))
                {
                    Fsm.Event(withinColliderEvent);
                    // The loop stops at the first hit, so at most one event is sent per check;
                    // with everyFrame it repeats each frame while the target stays inside.
                    break;
                }
            }
        }
    }
}
