/*
 * Works like a containment check with one extra outcome. When no active tagged object has a
 * Collider, it sends noTaggedObjectsEvent. Otherwise it sends withinColliderEvent if the centre of
 * the target's Collider bounds lies inside any tagged Collider's bounds. CheckColliderWithinTag
 * runs on entry and, with everyFrame, every frame after. Nothing is sent when the target is
 * outside them all.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Checks if a specified object's collider is within the collider of objects with a specified tag.")]
    public class CheckColliderWithinTaggedColliderTest : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to check.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The tag of the colliders to check against.")]
        public FsmString tag;

        [Tooltip("Event to send if the specified object's collider is within the colliders with the specified tag.")]
        public FsmEvent withinColliderEvent;

        [Tooltip("Event to send if there are no objects with the specified tag.")]
        public FsmEvent noTaggedObjectsEvent;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        private GameObject go;

        public override void Reset()
        {
            gameObject = null;
            tag = "Untagged";
            withinColliderEvent = null;
            noTaggedObjectsEvent = null;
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
            // The target is re-resolved on each check; while it is missing, neither event is sent.
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                return; // Wait until the GameObject is available
            }

            Collider[] taggedColliders = GameObject.FindGameObjectsWithTag(tag.Value)
                                                   .Select(obj => obj.GetComponent<Collider>())
                                                   .Where(col => col != null)
                                                   .ToArray();

            // Empty also covers tagged objects that exist but lack a Collider, since those were
            // filtered out above. The containment test is skipped in that case.
            if (taggedColliders.Length == 0)
            {
                Fsm.Event(noTaggedObjectsEvent);
                return;
            }

            // A target without a Collider is within none.
            Collider goCollider = go.GetComponent<Collider>();
            foreach (Collider collider in taggedColliders)
            {
                Bounds taggedBounds = collider.bounds;
                // Only the target's bounds centre is tested. Tagged bounds centred at 0 with size
                // 2 contain a centre at x = 0.5 but not at x = 1.5. A tagged target always
                // contains its own centre.
                if (goCollider != null && taggedBounds.Contains(goCollider.bounds.center))
                {
                    Fsm.Event(withinColliderEvent);
                    // The loop stops at the first hit, so at most one withinColliderEvent is sent
                    // per check; with everyFrame it repeats each frame while the target stays
                    // inside.
                    break;
                }
            }
        }
    }
}
