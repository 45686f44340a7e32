// Stand-in for TextMesh Pro's UI text (the package can't be had here): a Graphic holding its string.
using UnityEngine.UI;

namespace TMPro
{
    public partial class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";
    }
}
