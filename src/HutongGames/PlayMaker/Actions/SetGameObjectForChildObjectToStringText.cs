/*
 * Walks two named levels below a resolved root, first the named child and then a named object
 * under that child, and replaces the string shown by the UI Text component found there. Each
 * missing link (root, child, grandchild or Text component) logs its own warning and stops without
 * changing anything. The action finishes at once whatever the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Sets the text of a Text component of a specified child GameObject under a specified GameObject.")]
    public class SetGameObjectForChildObjectToStringText : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The parent GameObject.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The name of the child GameObject under the parent.")]
        public FsmString childObjectName;

        [RequiredField]
        [Tooltip("The name of the Text component under the child GameObject.")]
        public FsmString textObjectName;

        [RequiredField]
        [Tooltip("The new text value.")]
        public FsmString newText;

        public override void Reset()
        {
            gameObject = null;
            childObjectName = null;
            textObjectName = null;
            newText = null;
        }

        public override void OnEnter()
        {
            GameObject root = Fsm.GetOwnerDefaultTarget(gameObject);
            if (root != null)
            {
                Transform childTransform = root.transform.Find(childObjectName.Value);
                if (childTransform != null)
                {
                    // The second name is looked up under the child, not under the root, so with
                    // childObjectName "Panel" and textObjectName "Label" only root/Panel/Label is
                    // reached.
                    Transform textTransform = childTransform.Find(textObjectName.Value);
                    if (textTransform != null)
                    {
                        // Only a UnityEngine.UI Text on that exact object counts; components on
                        // its children and other text component types are not found here.
                        Text textComponent = textTransform.GetComponent<Text>();
                        if (textComponent != null)
                        {
                            textComponent.text = newText.Value;
                        }
                        else
                        {
                            LogWarning("Text component not found under " + childObjectName.Value + ": " + textObjectName.Value);
                        }
                    }
                    else
                    {
                        LogWarning("Text object not found under " + childObjectName.Value + ": " + textObjectName.Value);
                    }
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

            // Reached from every branch, so the state never waits on this action.
            Finish();
        }
    }
}
