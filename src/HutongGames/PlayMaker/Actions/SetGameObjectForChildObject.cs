/*
 * Resolves a root GameObject from the FSM's owner setting, finds a child of it by name, and writes
 * that child into a GameObject variable. If either lookup fails, a warning is logged and the
 * stored variable keeps its old value. The action finishes on entry in every case, so it runs once
 * per state visit.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Searches for a GameObject with a specified name in the children of a specified GameObject and stores it in a variable.")]
    public class SetGameObjectForChildObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to search for the child GameObject.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the child GameObject to search for.")]
        public FsmString childObjectName;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the found GameObject in a variable.")]
        public FsmGameObject storeGameObject;


        public override void Reset()
        {
            gameObject = null;
            childObjectName = null;
            storeGameObject = null;
        }

        public override void OnEnter()
        {
            GameObject rootObject = Fsm.GetOwnerDefaultTarget(gameObject);
            if (rootObject != null)
            {
                // Transform.Find matches direct children by name only, and a name containing '/'
                // is walked as a path, so "Arm/Hand" reaches a grandchild while a plain name never
                // searches deeper.
                Transform childTransform = rootObject.transform.Find(childObjectName.Value);
                if (childTransform != null)
                {
                    storeGameObject.Value = childTransform.gameObject;
                }
                else
                {
                    LogWarning("Child GameObject not found: " + childObjectName.Value);
                }
            }
            else
            {
                LogWarning("Root GameObject not found.");
            }

            Finish();
        }
    }
}
