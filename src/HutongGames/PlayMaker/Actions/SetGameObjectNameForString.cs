/*
 * Copies the name of a resolved GameObject into a string variable, or an empty string when nothing
 * resolves, then finishes.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.String)]
    [Tooltip("Store the name of a GameObject as a string variable.")]
    public class SetGameObjectNameForString : FsmStateAction
    {
        /// <summary>
        /// Unlike storeResult, this field has no RequiredField attribute, so the editor accepts it
        /// when left unset.
        /// </summary>
        [Tooltip("The GameObject to get the name from.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the name in a String Variable.")]
        public FsmString storeResult;

        public override void Reset()
        {
            this.gameObject = null;
            this.storeResult = null;
        }

        public override void OnEnter()
        {
            GameObject go = this.Fsm.GetOwnerDefaultTarget(this.gameObject);
            if (go != null)
            {
                this.storeResult.Value = go.name; // GameObjectの名前を保存
            }
            else
            {
                // Writing an empty string on failure means a name stored by an earlier run never
                // survives in storeResult.
                this.storeResult.Value = ""; // 空文字列
                Debug.LogWarning("GameObject is null!");
            }
            base.Finish();
        }
    }
}
