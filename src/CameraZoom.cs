/*
 * Zooms the assigned Cinemachine virtual camera by changing its lens field of view from mouse
 * scroll input each frame.
 */
using UnityEngine;
using Cinemachine;
public class CameraZoom : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera;
    public float zoomSpeed = 5f;
    public float minFocalLength = 5f;
    public float maxFocalLength = 50f;

    void Update()
    {
        // ズームの入力を取得
        float scroll = Input.GetAxis("Mouse ScrollWheel");

        // ズームイン・ズームアウトの処理
        if (scroll != 0)
        {
            // Positive scroll narrows the view: 40 minus 0.1 times 5 gives 39.5, which is then
            // clamped to the min and max limits.
            float newFocalLength = Mathf.Clamp(virtualCamera.m_Lens.FieldOfView - (scroll * zoomSpeed), minFocalLength, maxFocalLength);
            virtualCamera.m_Lens.FieldOfView = newFocalLength;
        }
    }
}
