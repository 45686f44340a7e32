// Part of the stand-in for UnityEngine (Unity can't be had here): RectTransformUtility, the one
// screen-rect test that the UI's raycasts and the project's scripts share.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // A screen point cast onto the rect's plane, in the rect's local space (around its pivot).
        // On a Screen Space Overlay canvas (no camera) the ray runs straight into the screen, so a
        // RectTransform's world position is in screen pixels.
        internal static bool ScreenPointToLocal(RectTransform rect, Vector2 screenPoint, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, -100f), direction = Vector3.forward;
            Vector3 normal = rect.rotation * Vector3.back;
            float facing = Vector3.Dot(direction, normal);
            if (Mathf.Abs(facing) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - origin, normal) / facing;
            if (distance < 0f) return false;
            localPoint = rect.InverseTransformPoint(origin + direction * distance);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            rect != null && ScreenPointToLocal(rect, screenPoint, out var local) && rect.rect.Contains(local);
    }
}
