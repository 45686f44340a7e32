/*
 * Tests whether the target's Collider bounds overlap those of any active object with a tag, and
 * sends foundEvent or notFoundEvent. CheckColliderObject does a full tag search and the test on
 * entry. With everyFrame it repeats every frame, so an event is sent on every check rather than
 * only when the answer changes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Checks if a specified object's collider is within the collider of objects with a specified tag.")]
    public class CheckColliderObjectInGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the collider to check.")]
        public FsmOwnerDefault colliderGameObject;

        [RequiredField]
        [Tooltip("The tag of the colliders to check against.")]
        public FsmString tag;

        [Tooltip("Event to send if a collider with the specified tag is found.")]
        public FsmEvent foundEvent;

        [Tooltip("Event to send if a collider with the specified tag is not found.")]
        public FsmEvent notFoundEvent;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        private GameObject go;

        public override void Reset()
        {
            colliderGameObject = null;
            tag = "Untagged";
            foundEvent = null;
            notFoundEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CheckColliderObject();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CheckColliderObject();
        }

        private void CheckColliderObject()
        {
            // The target is re-resolved on each check; while it is missing, no event is sent.
            go = Fsm.GetOwnerDefaultTarget(colliderGameObject);
            if (go == null)
            {
                return; // Wait until the GameObject is available
            }

            // FindGameObjectsWithTag returns active objects only. Each contributes its first
            // Collider, and objects without one are dropped.
            Collider[] taggedColliders = GameObject.FindGameObjectsWithTag(tag.Value)
                                                   .Select(obj => obj.GetComponent<Collider>())
                                                   .Where(col => col != null)
                                                   .ToArray();

            // A target without a Collider overlaps nothing.
            Collider goCollider = go.GetComponent<Collider>();
            bool foundCollider = false;
            foreach (Collider col in taggedColliders)
            {
                // Bounds.Intersects compares axis-aligned boxes, so shapes that only share box
                // space count as overlapping. If the target carries the tag itself, its own
                // collider is in the list and always intersects, so foundEvent fires.
                if (goCollider != null && col.bounds.Intersects(goCollider.bounds))
                {
                    foundCollider = true;
                    break;
                }
            }

            if (foundCollider)
            {
                Fsm.Event(foundEvent);
            }
            else
            {
                // Also sent when the target has no Collider or no active tagged object has one.
                Fsm.Event(notFoundEvent);
            }
        }
    }
}
