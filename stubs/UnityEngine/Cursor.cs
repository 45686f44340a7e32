// Part of the stand-in for UnityEngine (Unity can't be had here): the mouse cursor's lock state and
// visibility, kept for the scripts to set and the tests to read.
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
