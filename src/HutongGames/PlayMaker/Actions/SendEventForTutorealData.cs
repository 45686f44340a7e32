/*
 * Reads a bool field of a TutorealData asset, looked up by name at runtime through reflection, and
 * sends one of two events depending on its value. The action always finishes on entry. A missing
 * asset, an empty name, or a name that is not a public instance bool field logs an error and sends
 * neither event.
 */
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ScriptableObject")]
    [Tooltip("TutorealData ScriptableObjectの指定したBool項目を判定し、True / False に応じてイベントを送信します。")]
    public class SendEventForTutorealData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("判定対象の TutorealData ScriptableObject")]
        public TutorealData tutorealData;

        [RequiredField]
        [Tooltip("判定するBool項目名（例: keisatu, bgm, rensha など）")]
        public FsmString boolFieldName;

        [Tooltip("Boolが True の場合に送信するイベント")]
        public FsmEvent trueEvent;

        [Tooltip("Boolが False の場合に送信するイベント")]
        public FsmEvent falseEvent;

        public override void Reset()
        {
            tutorealData = null;
            boolFieldName = "";
            trueEvent = null;
            falseEvent = null;
        }

        public override void OnEnter()
        {
            CheckBoolAndSendEvent();
            Finish();
        }

        private void CheckBoolAndSendEvent()
        {
            if (tutorealData == null)
            {
                Debug.LogError("SendEventForTutorealData: TutorealData が指定されていません。");
                return;
            }

            if (string.IsNullOrEmpty(boolFieldName.Value))
            {
                Debug.LogError("SendEventForTutorealData: Bool項目名が空です。");
                return;
            }

            // GetField without an IgnoreCase flag matches the name case-sensitively and sees only
            // public instance fields, so properties, static fields and private fields are not
            // found.
            var field = typeof(TutorealData).GetField(boolFieldName.Value,
                BindingFlags.Public | BindingFlags.Instance);

            // A field that exists but whose type is not exactly bool gets the same not-found
            // error.
            if (field == null || field.FieldType != typeof(bool))
            {
                Debug.LogError($"SendEventForTutorealData: Bool項目 '{boolFieldName.Value}' が見つかりません。");
                return;
            }

            // The type check above ensures the boxed value unboxes as a bool.
            bool value = (bool)field.GetValue(tutorealData);
            if (value)
            {
                // Either event may be left empty; that outcome then sends nothing, and the action
                // still finishes.
                if (trueEvent != null)
                    Fsm.Event(trueEvent);
            }
            else
            {
                if (falseEvent != null)
                    Fsm.Event(falseEvent);
            }
        }
    }
}
