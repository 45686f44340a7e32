using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Writes the FsmObject's value with Easy Save 3 under the given key and finishes.
	/// EasySave3LoadScriptableObject reads it back when given the same key.
	/// </summary>
	[ActionCategory("Easy Save 3")]
    [Tooltip("Save a ScriptableObject using Easy Save 3")]
    public class EasySave3SaveScriptableObject : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The ScriptableObject to save")]
        public FsmObject scriptableObject;

        [RequiredField]
        [Tooltip("The key to use for saving the ScriptableObject")]
        public FsmString saveKey;

        public override void OnEnter()
        {
            // ES3を使用してScriptableObjectを保存
            ES3.Save(saveKey.Value, scriptableObject.Value);
            Finish();
        }
    }
}
