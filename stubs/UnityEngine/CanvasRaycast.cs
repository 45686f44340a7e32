// Part of the stand-in for UnityEngine (Unity can't be had here): the UI raycast filter.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
