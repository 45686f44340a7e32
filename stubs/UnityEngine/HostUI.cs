// Part of the stand-in's host loop (Unity can't be had here): the UI's static state, the enabled
// EventSystems, is emptied with the scene.
namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetUI() => EventSystems.EventSystem.Reset();
    }
}
