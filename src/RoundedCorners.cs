/*
 * Gives a UGUI Graphic on the same object rounded corners by assigning it a per-object material
 * built from the UI/RoundedCorners shader. The material is fed the rect's size and a clamped
 * radius. Refresh creates or reattaches the material and pushes the values. It runs on enable, on
 * every Update, on inspector edits and when Radius is set, including in edit mode. Raycasts that
 * land in the cut-away corners are rejected, so clicks match the visible shape.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI の角丸効果をつけたいオブジェクトにアタッチするスクリプトです。
/// 角丸背景色付きUIを作成するには、このスクリプトを背景色付きのImageコンポーネントと同じゲームオブジェクトにアタッチします。
/// </summary>
[ExecuteAlways]
[RequireComponent(typeof(RectTransform))]
public class RoundedCorners : MonoBehaviour, ICanvasRaycastFilter
{
    [Tooltip("角丸の半径")]
    [SerializeField]
    private float radius = 20;

    /// <summary>
    /// Owned by this component: it is created lazily in Refresh and destroyed in OnDisable, so each
    /// enable cycle builds a fresh one.
    /// </summary>
    private Material _materialInstance;
    private Graphic _graphic;
    private RectTransform _rectTransform;

    private static readonly int PropRadius = Shader.PropertyToID("_Radius");
    private static readonly int PropWidth = Shader.PropertyToID("_Width");
    private static readonly int PropHeight = Shader.PropertyToID("_Height");

    private void OnEnable()
    {
        _graphic = GetComponent<Graphic>();
        _rectTransform = GetComponent<RectTransform>();
        Refresh();
    }

    private void OnDisable()
    {
        if (_materialInstance != null)
        {
            _graphic.material = null;
            if (Application.isPlaying)
            {
                // Destroy is deferred and meant for play mode. In edit mode, where ExecuteAlways
                // runs this code, DestroyImmediate is needed instead.
                Destroy(_materialInstance);
            }
            else
            {
                DestroyImmediate(_materialInstance);
            }
            _materialInstance = null;
        }
    }

    private void Update()
    {
        // #if UNITY_EDITORで不具合があったので、常に更新呼ぶようにした。
        if (_graphic != null)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        if (_graphic == null || _rectTransform == null)
        {
            return;
        }

        var rect = _rectTransform.rect;

        if (_materialInstance == null)
        {
            var shader = Shader.Find("UI/RoundedCorners");
            if (shader == null)
            {
                // Without the shader, nothing is assigned and the Graphic keeps its current
                // material. Later calls try again.
                return;
            }
            _materialInstance = new Material(shader);
            _graphic.material = _materialInstance;
        }
        else if (_graphic.material != _materialInstance)
        {
            // Reattaches the material if something else has replaced it on the Graphic.
            _graphic.material = _materialInstance;
        }

        var minSide = Mathf.Min(rect.width, rect.height);
        // The radius cannot exceed half the shorter side: a 100 by 30 rect with radius 20 gets 15.
        var r = Mathf.Clamp(radius, 0, minSide / 2);

        _materialInstance.SetFloat(PropRadius, r);
        _materialInstance.SetFloat(PropWidth, rect.width);
        _materialInstance.SetFloat(PropHeight, rect.height);
    }
    public float Radius
    {
        get => radius;
        set
        {
            radius = value;
            Refresh();
        }
    }
    // ICanvasRaycastFilter インターフェースの実装
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (_rectTransform == null)
        {
            return true;
        }

        // スクリーン座標をローカル座標に変換
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, sp, eventCamera, out localPoint);

        var rect = _rectTransform.rect;
        var width = rect.width;
        var height = rect.height;

        // 角丸の半径を取得
        var minSide = Mathf.Min(width, height);
        var r = Mathf.Clamp(radius, 0, minSide / 2);

        // ポイントが角丸の範囲内にあるかを確認
        var halfWidth = width / 2;
        var halfHeight = height / 2;

        // ポイントが角丸の対象となる領域にあるかを判定
        var absX = Mathf.Abs(localPoint.x - rect.center.x);
        // Measuring from the rect's centre folds all four corners onto one quadrant.
        var absY = Mathf.Abs(localPoint.y - rect.center.y);

        // 角丸領域内にポイントが存在するかどうかを判定
        if (absX > halfWidth - r && absY > halfHeight - r)
        {
            // 角丸領域内でポイントの距離を計算
            var dx = absX - (halfWidth - r);
            var dy = absY - (halfHeight - r);
            // Inside a corner square, a point counts only if it lies within the quarter circle.
            // For a 100 by 30 rect with r 15 and a point at (48, 13), dx and dy are both 13, and
            // 338 > 225, so the point is rejected.
            return (dx * dx + dy * dy) <= (r * r);
        }

        // 角丸の領域外であれば、常に有効として扱います
        return true;
    }

    private void OnValidate()
    {
        Refresh();
    }
}
