// Part of the stand-in for PlayMaker (a Unity plug-in), which can't be had here: the base of the
// actions that work on one component of their target, kept between calls.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public abstract class ComponentAction<T> : FsmStateAction where T : Component
    {
        GameObject cachedGameObject;
        protected T cachedComponent;

        protected Renderer renderer => cachedComponent as Renderer;

        // Looks the component up again when the target changed or the cached one is gone; false,
        // with a warning, when the target has none.
        protected bool UpdateCache(GameObject go)
        {
            if (go == null) return false;
            if (cachedComponent == null || cachedGameObject != go)
            {
                cachedComponent = go.GetComponent<T>();
                cachedGameObject = go;
                if (cachedComponent == null) LogWarning("Missing component: " + typeof(T).FullName + " on: " + go.name);
            }
            return cachedComponent != null;
        }
    }
}
