/*
 * Sends one event by name to every FSM with a given name on each GameObject in a list. Afterwards
 * it can raise a completion event on its own FSM, then finishes, all within OnEnter. A missing
 * target list or an empty FSM name logs a warning and finishes without sending anything. Targets
 * that are null, have no PlayMakerFSM, or have no FSM with that name are logged and skipped
 * without stopping the rest. The completion event fires even if every target was skipped.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GalvadorGame")]
    [Tooltip("指定した複数のGameObjectにある指定したFSMへ、指定したイベント名を一括送信します。")]
    public class SendEventForMultiEvent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("イベントを送信したい対象のGameObjectのリスト。")]
        public FsmGameObject[] targetObjects;

        [RequiredField]
        [Tooltip("イベントを送信するFSM名。すべての対象で同名とします。")]
        public FsmString fsmName;

        [RequiredField]
        [Tooltip("送信するイベント名。")]
        public FsmEvent sendEvent;
        
        [Tooltip("すべてのイベント送信完了後に完了イベントを送信するか")]
        public FsmEvent finishedEvent;

        public override void Reset()
        {
            targetObjects = null;
            fsmName = "";
            sendEvent = null;
            finishedEvent = null;
        }

        public override void OnEnter()
        {
            // Both checks finish before any event goes out, so in these cases the completion event
            // is not sent either.
            if (targetObjects == null || targetObjects.Length == 0)
            {
                Debug.LogWarning("SendEventForMultiEvent: targetObjects が設定されていません。");
                Finish();
                return;
            }
            if (string.IsNullOrEmpty(fsmName.Value))
            {
                Debug.LogWarning("SendEventForMultiEvent: fsmName が空です。");
                Finish();
                return;
            }

            // 各GameObjectについて指定したFSMを探して送信
            foreach (var goVar in targetObjects)
            {
                if (goVar == null || goVar.Value == null)
                {
                    Debug.LogWarning("SendEventForMultiEvent: 空の GameObject が含まれています。スキップします。");
                    continue;
                }

                // 指定名のFSMを複数取得可能
                var fsms = goVar.Value.GetComponents<PlayMakerFSM>();
                if (fsms == null || fsms.Length == 0)
                {
                    Debug.LogWarning($"SendEventForMultiEvent: 対象に PlayMakerFSM がありません。{goVar.Value.name}");
                    continue;
                }

                // Tracks whether any FSM on this object matched, so one warning is logged per
                // object when none did.
                bool sent = false;
                // Every FSM on the object whose name matches receives the event, not just the
                // first, so two same-named FSMs both get it.
                foreach (var fsm in fsms)
                {
                    if (fsm.FsmName == fsmName.Value)
                    {
                        // Only the event's name is passed, so it reaches whatever event of that
                        // name the target FSM has.
                        fsm.Fsm.Event(sendEvent.Name);
                        sent = true;
                    }
                }
                if (!sent)
                {
                    Debug.LogWarning($"SendEventForMultiEvent: 指定した FSM 名が見つかりませんでした → {fsmName.Value} ({goVar.Value.name})");
                }
            }

            // すべて送信後に完了イベントを送る場合
            if (finishedEvent != null)
                Fsm.Event(finishedEvent);

            Finish();
        }
    }
}
