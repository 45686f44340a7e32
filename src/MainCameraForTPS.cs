using UnityEngine;

public class MainCameraForTPS : MonoBehaviour
{
    public Transform target; // 追従対象
    public float rotationSpeed = 5f; // カメラの回転速度
    public float distanceFromTarget = 5f; // 追従対象との距離
    public LayerMask collisionLayer; // 衝突判定するレイヤー

    private Vector3 collisionOffset = new Vector3(0f, 1f, 0f); // カメラのオフセット（固定）

    /// <summary>
    /// Locks and hides the cursor; nothing in this class unlocks it.
    /// </summary>
    void Start()
    {
        // カーソルを中央にロックして非表示にする
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void LateUpdate()
    {
        // Rotate first so the position step uses this frame's forward direction.
        HandleCameraRotation();
        UpdateCameraPosition();
    }

    /// <summary>
    /// Horizontal input turns the target itself, so its facing follows the camera.
    /// </summary>
    void HandleCameraRotation()
    {
        // マウスの入力を取得
        float horizontalInput = Input.GetAxis("Mouse X");
        float verticalInput = Input.GetAxis("Mouse Y");

        // 水平方向のカメラ回転（追従対象を中心に回転）
        target.Rotate(Vector3.up * horizontalInput * rotationSpeed);

        // 垂直方向のカメラ回転（カメラが前方から上下）
        // The pitch (positive looking down) stays within 89° of level, so the camera never passes
        // over the pole and turns upside down.
        float pitch = Vector3.Angle(Vector3.up, transform.forward) - 90f;
        transform.RotateAround(target.position, target.right, Mathf.Clamp(-verticalInput * rotationSpeed, -89f - pitch, 89f - pitch));
    }

    void UpdateCameraPosition()
    {
        // カメラの位置を追従対象から一定距離に設定
        transform.position = target.position - transform.forward * distanceFromTarget;

        RaycastHit hit;
        // If geometry on collisionLayer lies between target and camera, the camera moves to the
        // hit point raised one unit.
        if (Physics.Raycast(target.position, -transform.forward, out hit, distanceFromTarget, collisionLayer))
        {
            // レーザーが衝突した場合、カメラの位置を調整（オフセットを足した位置に移動）
            transform.position = hit.point + collisionOffset;
        }
    }
}
