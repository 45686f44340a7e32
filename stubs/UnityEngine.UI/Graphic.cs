// Part of the stand-in for Unity's UI (Unity can't be had here): graphics that hold a colour, an
// Image's fill and a Text's string. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public partial class Image : Graphic
    {
        float fill = 1f;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public partial class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
