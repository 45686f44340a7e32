/*
 * Finds what lies under the mouse pointer, checking UI through the EventSystem first and then 3D
 * colliders seen from the main camera. It writes the hit object, or null, to a variable and can
 * log it to the console. In every-frame mode it checks only on frames where the left button goes
 * down. Otherwise it checks once on entry at the pointer's current position, with no click needed,
 * and finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Effects)]
    [Tooltip("画面をクリックした際、最前面にあるオブジェクト（UIまたは3D）を取得します。ボタンが押せない時のデバッグに最適です。")]
    public class GetClickedObjectDebug : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("クリックされたオブジェクトを格納する変数")]
        public FsmGameObject storeObject;

        [Tooltip("クリックしたオブジェクトの名前をコンソールに表示するかどうか")]
        public bool debugLog = true;

        [Tooltip("毎フレームチェックするか（Falseの場合はOnEnter時のみ1回実行）")]
        public bool everyFrame = true;

        public override void Reset()
        {
            storeObject = null;
            debugLog = true;
            everyFrame = true;
        }

        public override void OnEnter()
        {
            // In every-frame mode nothing happens here, and the first check waits for a click in
            // OnUpdate.
            if (!everyFrame)
            {
                DoGetClickedObject();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame && Input.GetMouseButtonDown(0))
            {
                DoGetClickedObject();
            }
        }

        private void DoGetClickedObject()
        {
            GameObject hitObject = null;

            // --- 1. UIのレイキャスト ---
            if (EventSystem.current != null)
            {
                PointerEventData pointerData = new PointerEventData(EventSystem.current);
                pointerData.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();

                // EventSystemに備わっている強力なレイキャストを実行
                EventSystem.current.RaycastAll(pointerData, results);

                // A UI hit returns early, so a 3D object behind a UI element is never reported.
                if (results.Count > 0)
                {
                    // 一番最前面（Depthが手前）にあるUIを取得
                    RaycastResult topResult = results[0];
                    hitObject = topResult.gameObject;

                    StoreAndLog(hitObject, "UI Element");
                    return;
                }
            }

            // --- 2. 3Dオブジェクトのレイキャスト（保険として） ---
            RaycastHit hit;
            // The ray has no length limit, so the nearest collider on the default raycast layers
            // is taken. With no camera tagged MainCamera, only UI can be found.
            if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                hitObject = hit.collider.gameObject;
                StoreAndLog(hitObject, "3D Object");
            }
            else
            {
                storeObject.Value = null;
                if (debugLog) Debug.Log("Clicked: Nothing");
            }
        }

        private void StoreAndLog(GameObject obj, string type)
        {
            storeObject.Value = obj;

            if (debugLog)
            {
                // Console上で見やすいように色付きで出力
                Debug.Log($"<color=cyan>[Click Debug]</color> Type: {type} | Name: <b>{obj.name}</b>", obj);
            }
        }
    }
}
