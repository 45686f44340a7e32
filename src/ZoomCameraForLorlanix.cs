/*
 * Zooms a Cinemachine virtual camera while a key is held. It changes the lens field of view at a
 * rate that doesn't depend on frame rate and clamps the result to a configured range.
 */
using Cinemachine;
using UnityEngine;

public class ZoomCameraForLorlanix : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera;  // CinemachineVirtualCameraの参照
    public float zoomSpeed = 5f;  // ズームスピード
    public float minFocalLength = 5f;  // 最小焦点距離
    public float maxFocalLength = 50f;  // 最大焦点距離
    public KeyCode zoomInKey = KeyCode.I;  // ズームイン用のキー（Iキー）
    public KeyCode zoomOutKey = KeyCode.O; // ズームアウト用のキー（Oキー）

    private void Update()
    {
        float scrollInput = 0f;

        // Zoom-in wins when both keys are held, because it is checked first.
        if (Input.GetKey(zoomInKey))
        {
            scrollInput = 1f;  // Iキーでズームイン
        }
        else if (Input.GetKey(zoomOutKey))
        {
            scrollInput = -1f;  // Oキーでズームアウト
        }

        if (scrollInput != 0)
        {
            // Cinemachine用にズーム機能を追加
            float newFocalLength = Mathf.Clamp(virtualCamera.m_Lens.FieldOfView - scrollInput * zoomSpeed * Time.deltaTime, minFocalLength, maxFocalLength);
            virtualCamera.m_Lens.FieldOfView = newFocalLength;
        }
    }
}
