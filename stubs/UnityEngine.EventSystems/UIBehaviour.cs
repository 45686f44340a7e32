// Part of the stand-in for Unity's UI (Unity can't be had here): the base of UI components.
namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
