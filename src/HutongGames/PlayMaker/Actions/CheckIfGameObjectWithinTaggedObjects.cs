/*
 * Checks once whether the target's transform position lies inside the bounds of a Collider on any
 * active object with a tag, sends isWithinTagEvent or isNotWithinTagEvent, and finishes. OnEnter
 * gathers the tagged colliders into taggedColliders. CheckIfWithinTaggedObjects then tests the
 * position against each of them.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Math)]
    [Tooltip("Checks if a specified GameObject is within any GameObject with the specified Tag using Colliders.")]
    public class CheckIfGameObjectWithinTaggedObjects : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to check.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The Tag to check against.")]
        public FsmString tag;

        [Tooltip("Event to send if the GameObject is within the tagged objects.")]
        public FsmEvent isWithinTagEvent;

        [Tooltip("Event to send if the GameObject is not within the tagged objects.")]
        public FsmEvent isNotWithinTagEvent;

        private GameObject go;
        private Collider[] taggedColliders;

        public override void Reset()
        {
            gameObject = null;
            tag = "Untagged";
            isWithinTagEvent = null;
            isNotWithinTagEvent = null;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                // With no target, the action finishes and neither event is sent.
                Finish();
                return;
            }

            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(tag.Value);
            taggedColliders = new Collider[taggedObjects.Length];
            for (int i = 0; i < taggedObjects.Length; i++)
            {
                // A slot stays null for a tagged object without a Collider, and the loop below
                // skips it.
                taggedColliders[i] = taggedObjects[i].GetComponent<Collider>();
            }

            CheckIfWithinTaggedObjects();
            Finish();
        }

        private void CheckIfWithinTaggedObjects()
        {
            bool isWithinTag = false;

            foreach (Collider collider in taggedColliders)
            {
                // The pivot position is tested rather than a collider, so the target needs no
                // Collider. A large object whose pivot lies outside the boxes counts as not
                // within. Bounds are axis-aligned, so a rotated tagged collider is judged by its
                // enclosing box.
                if (collider != null && collider.bounds.Contains(go.transform.position))
                {
                    isWithinTag = true;
                    break;
                }
            }

            if (isWithinTag)
            {
                Fsm.Event(isWithinTagEvent);
            }
            else
            {
                Fsm.Event(isNotWithinTagEvent);
            }
        }
    }
}
