/*
 * Copies the text of a UI Text component on the owner or a chosen GameObject into an FSM string.
 * It does this once, or every frame while the state is active.
 */
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UI)]
    [Tooltip("Store the text value of a UI Text component as a string. Optionally, update every frame.")]
    public class GetStringValueForGameObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject containing the UI Text component.")]
        [CheckForComponent(typeof(Text))]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the text value of the UI Text component.")]
        public FsmString storeString;

        [Tooltip("Repeat every frame. Useful if the text value is changing.")]
        public bool everyFrame;

        /// <summary>
        /// This is overwritten on every read, so it only holds the component from the last lookup.
        /// </summary>
        private Text uiTextComponent;

        public override void Reset()
        {
            gameObject = null;
            storeString = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoGetStringValue();

            // With everyFrame set the action stays active, and OnUpdate repeats the read each
            // frame so changing text is followed.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetStringValue();
        }

        private void DoGetStringValue()
        {
            // The GameObject and the component are looked up again on each call. If either is
            // missing, storeString keeps its previous value.
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                uiTextComponent = go.GetComponent<Text>();
                if (uiTextComponent != null)
                {
                    storeString.Value = uiTextComponent.text;
                }
            }
        }
    }
}
