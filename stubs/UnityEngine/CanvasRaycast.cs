// Part of the stand-in for UnityEngine (Unity can't be had here): what RoundedCorners calls beside
// materials: the UI raycast filter, and the screen-to-rect conversion for screen-space overlay
// canvases, which group D2 gives in full.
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
}
