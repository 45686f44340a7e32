// Part of the stand-in for UnityEngine (Unity can't be had here): a UI object's transform with a
// size and a pivot, and the CanvasGroup that fades a UI subtree.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // The rectangle in the transform's local space, around its pivot.
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
