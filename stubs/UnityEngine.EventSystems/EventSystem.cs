// Part of the stand-in for Unity's UI event system (Unity can't be had here): the EventSystem, its
// raycast of the UI under a screen point, and the pointer's entering and leaving of UI objects,
// which it reports each frame to the objects' EventTriggers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public partial class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        List<GameObject> hovered = new List<GameObject>();

        // The first enabled EventSystem, as in Unity.
        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        void OnEnable() => systems.Add(this);
        void OnDisable() => systems.Remove(this);

        internal static void Reset() => systems.Clear();

        // Every active UI Graphic whose rect holds the position and whose raycast filters let it
        // through, the one drawn last (topmost) first:
        // roots in scene order, each drawn before its children, children in sibling order.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var drawn = new List<Graphic>();
            foreach (var go in GameObject.scene.ToArray())
                if (go.transform.parent == null) Draw(go.transform, drawn);
            for (int i = drawn.Count - 1; i >= 0; i--)
                if (RectTransformUtility.RectangleContainsScreenPoint(drawn[i].rectTransform, eventData.position)
                    && drawn[i].GetComponents<ICanvasRaycastFilter>().All(f => !(f is Behaviour b && b.isActiveAndEnabled) || f.IsRaycastLocationValid(eventData.position, null)))
                    raycastResults.Add(new RaycastResult { gameObject = drawn[i].gameObject });
        }

        static void Draw(Transform t, List<Graphic> drawn)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var g in t.gameObject.GetComponents<Graphic>())
                if (g.isActiveAndEnabled && g.rectTransform != null) drawn.Add(g);
            foreach (var child in t.children.ToArray()) Draw(child, drawn);
        }

        // The pointer is over the topmost hit and its parents; objects that it left get PointerExit
        // (innermost first), then those that it entered get PointerEnter.
        internal override void HostFrame()
        {
            if (current != this) return;
            var data = new PointerEventData(this) { position = Input.mousePosition };
            var hits = new List<RaycastResult>();
            RaycastAll(data, hits);
            var now = new List<GameObject>();
            if (hits.Count > 0)
                for (var t = hits[0].gameObject.transform; t != null; t = t.parent) now.Add(t.gameObject);
            foreach (var go in hovered)
                if (go != null && !now.Contains(go)) Send(go, EventTriggerType.PointerExit, data);
            foreach (var go in now)
                if (!hovered.Contains(go)) Send(go, EventTriggerType.PointerEnter, data);
            hovered = now;
        }

        static void Send(GameObject go, EventTriggerType id, PointerEventData data)
        {
            foreach (var trigger in go.GetComponents<EventTrigger>())
                if (trigger.isActiveAndEnabled) trigger.Execute(id, data);
        }
    }
}
