// Part of the stand-in for UnityEngine (Unity can't be had here): the asset types that the FSM
// variables hold. Nothing is drawn.
namespace UnityEngine
{
    public partial class Material : Object { }

    public partial class Texture : Object { }

    public partial class Sprite : Object { }
}
