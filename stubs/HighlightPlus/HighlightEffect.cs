// Stand-in for Highlight Plus (a Unity plug-in, which can't be had here): the highlight effect
// component, whose enabled state is the highlight (outline and glow). Nothing is drawn.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour { }
}
