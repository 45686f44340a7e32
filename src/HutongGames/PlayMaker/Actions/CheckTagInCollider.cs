/*
 * Tests whether any collider carrying the given tag overlaps the bounding box of the target's
 * collider, and sends tagFoundEvent if one does. The collider is fetched once in OnEnter and kept
 * in a field, which the check in OnUpdate reuses when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Sends an event if a GameObject with a specified tag is within the collider of the specified GameObject.")]
    public class CheckTagInCollider : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the collider.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The tag to check for.")]
        public FsmString tag;

        [Tooltip("Event to send if a GameObject with the specified tag is found.")]
        public FsmEvent tagFoundEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private Collider collider;

        public override void Reset()
        {
            gameObject = null;
            tag = "";
            tagFoundEvent = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // Cleared first, so a missing target does not reuse an earlier entry's collider.
            collider = null;
            if (go != null)
            {
                collider = go.GetComponent<Collider>();
            }

            if (collider == null)
            {
                // Without a collider the action logs an error and finishes, and no event is sent.
                Debug.LogError("Missing Collider on " + (go != null ? go.name : "null"));
                Finish();
                return;
            }

            DoCheckTagInCollider();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoCheckTagInCollider();
        }

        private void DoCheckTagInCollider()
        {
            if (collider == null)
            {
                return;
            }

            // The box is the collider's world-space, axis-aligned bounds, with extents as half
            // sizes. A rotated or non-box collider is therefore tested with a box that may be
            // larger than its shape.
            Collider[] colliders = Physics.OverlapBox(collider.bounds.center, collider.bounds.extents);

            foreach (Collider col in colliders)
            {
                // Colliders on the target's own GameObject are skipped. The first other match
                // sends the event and stops the scan, and with everyFrame set the event is sent
                // again on every frame the overlap lasts.
                if (col.gameObject != collider.gameObject && col.CompareTag(tag.Value))
                {
                    Fsm.Event(tagFoundEvent);
                    return;
                }
            }
        }
    }
}
