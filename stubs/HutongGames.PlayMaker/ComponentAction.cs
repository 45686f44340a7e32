// Part of the stand-in for PlayMaker (a Unity plug-in, which can't be had here): the base of actions
// that work on one component of a GameObject, found once and kept until the GameObject changes.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public abstract partial class ComponentAction<T> : FsmStateAction where T : Component
    {
        protected GameObject cachedGameObject;
        protected T cachedComponent;

        // Looks the component up again when the GameObject is another one or the kept component
        // is gone; false (with a warning) when the GameObject has none.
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
