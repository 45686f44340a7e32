// Part of the stand-in for UnityEngine (Unity can't be had here): the Canvas's render mode and the
// camera that a Screen Space Camera or World Space canvas is seen through. Nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
}
