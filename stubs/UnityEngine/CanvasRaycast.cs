// Part of the stand-in for UnityEngine (Unity can't be had here): what RoundedCorners calls beside
// materials: the UI raycast filter, the screen-to-rect conversion for screen-space overlay canvases,
// the Camera type and Application.isPlaying. Groups D2 (RectTransformUtility), F (Camera) and
// I (Application) give these parts in full.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static partial class RectTransformUtility
    {
        // For a screen-space overlay canvas (no camera), the rect's transform is in screen pixels.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public partial class Camera : Behaviour { }

    public static partial class Application
    {
        // The host runs in play mode.
        public static bool isPlaying { get; set; } = true;
    }
}
