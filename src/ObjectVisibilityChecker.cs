/*
 * Each frame, rebuilds a public list of tagged objects whose transform position lies inside the
 * assigned camera's view. Bounds and occlusion are not checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectVisibilityChecker : MonoBehaviour
{
    public Camera cameraToCheck; // チェック対象のカメラ
    public string targetTag; // チェック対象のタグ名
    public List<GameObject> visibleObjects = new List<GameObject>(); // カメラに映っているオブジェクトのリスト

    void Update()
    {
        CheckVisibility();
    }

    void CheckVisibility()
    {
        if (cameraToCheck == null)
        {
            Debug.LogError("Camera is not assigned.");
            return;
        }

        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag); // タグでオブジェクトを検索

        // The list is cleared before the scan, so it holds only this frame's results. If the
        // camera is missing, the previous list stays as it was.
        visibleObjects.Clear(); // リストをクリア

        foreach (GameObject target in targets)
        {
            // Viewport x and y run from 0 to 1 across the view, and z is depth, so a point such as
            // (0.5, 0.5, -3) lying behind the camera fails.
            Vector3 screenPoint = cameraToCheck.WorldToViewportPoint(target.transform.position);

            // オブジェクトがカメラの視界内にあるか判定する
            bool isVisible = screenPoint.x >= 0f && screenPoint.x <= 1f && screenPoint.y >= 0f && screenPoint.y <= 1f && screenPoint.z > 0f;

            if (isVisible)
            {
                visibleObjects.Add(target); // カメラに映っているオブジェクトをリストに追加
            }
        }
    }
}
