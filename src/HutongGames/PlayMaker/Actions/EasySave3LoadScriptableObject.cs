/*
 * Reads an object saved by Easy Save 3 under a given key into an FsmObject variable. The variable
 * is left untouched when the key is empty or has no saved entry, and the action finishes in every
 * case.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Easy Save 3")]
    [Tooltip("Load a ScriptableObject using Easy Save 3. Does nothing if no save data exists.")]
    public class EasySave3LoadScriptableObject : FsmStateAction
    {
        [RequiredField] [Tooltip("The key used for saving the ScriptableObject")]
        public FsmString saveKey;

        [UIHint(UIHint.Variable)] [ObjectType(typeof(ScriptableObject))] [Tooltip("Store the loaded ScriptableObject")]
        public FsmObject storeResult;

        public override void OnEnter()
        {
            if (string.IsNullOrEmpty(saveKey.Value))
            {
                Finish();
                return;
            }

            // ES3にキーが存在するかチェック
            if (!ES3.KeyExists(saveKey.Value))
            {
                // 保存されていない場合は何もせず終了
                Finish();
                return;
            }

            // キーが存在する場合のみ読み込み
            storeResult.Value = (Object)ES3.Load(saveKey.Value);
            Finish();
        }
    }
}
