/*
 * Listens for one kind of trigger event on several objects at once. When a collider with a
 * matching tag touches any of them, it stores that watched object and sends an event. Entering the
 * state attaches a callback to each object's trigger proxy and keeps the proxy and its callback at
 * the same index in two arrays. Leaving the state walks those arrays to detach exactly those
 * callbacks. The action does not finish while listening, so it stays active until the state exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Physics)]
    [Tooltip("Sends an event when the owner collides with a tagged trigger (see Unity Tag and Trigger docs). Optionally send an event and store the collider for later use. NOTE: Collisions are processed after other actions, so this action should be ordered last in the list.")]
    public class TriggerEventForMultiple : FsmStateAction
    {

        [ArrayEditor(VariableType.GameObject)]
        [Tooltip("The GameObjects to detect trigger events on.")]
        public FsmArray gameObjects;

        [Tooltip("The type of trigger event to detect.")]
        public TriggerType trigger;

        [UIHint(UIHint.TagMenu)]
        [Tooltip("Only collide with triggers that have this tag.")]
        public FsmString collideTag;

        [Tooltip("Event to send if the trigger event is detected.")]
        public FsmEvent sendEvent;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the specified GameObject that collided with the Owner of this FSM.")]
        public FsmGameObject storeCollider;

        // Cache added proxies so we can remove just them, not other event handlers.
        private PlayMakerProxyBase[] cachedProxies;
        /// <summary>
        /// Indexed like cachedProxies. A slot stays null when no proxy was found, and
        /// RemoveCallback skips such pairs.
        /// </summary>
        private PlayMakerProxyBase.TriggerEvent[] cachedCallbacks;

        public override void Reset()
        {
            gameObjects = null;
            trigger = TriggerType.OnTriggerEnter;
            collideTag = "";
            sendEvent = null;
            storeCollider = null;
        }

        public override void OnEnter()
        {
            // With no objects, the action finishes at once and adds no handlers, so OnExit finds
            // null arrays and has nothing to remove.
            if (gameObjects == null || gameObjects.Length == 0)
            {
                Finish();
                return;
            }

            // A fresh pair of arrays is made on every entry. Slots for null or non-GameObject
            // entries stay null.
            cachedProxies = new PlayMakerProxyBase[gameObjects.Length];
            cachedCallbacks = new PlayMakerProxyBase.TriggerEvent[gameObjects.Length];

            for (int i = 0; i < gameObjects.Length; i++)
            {
                GameObject go = gameObjects.Get(i) as GameObject;
                if (go != null)
                {
                    AddCallback(go, i);
                }
            }
        }

        public override void OnExit()
        {
            // The arrays are null after an early return or a previous exit, so there is nothing to
            // detach.
            if (cachedProxies == null) return;

            for (int i = 0; i < cachedProxies.Length; i++)
            {
                if (cachedProxies[i] != null)
                {
                    RemoveCallback(cachedProxies[i], cachedCallbacks[i]);
                }
            }

            // Clearing both arrays lets the next entry start fresh and keeps a later exit from
            // detaching the same callbacks again.
            cachedProxies = null;
            cachedCallbacks = null;
        }

        // Add a callback delegate dynamically.
        void AddCallback(GameObject gameObject, int index)
        {
            PlayMakerProxyBase cachedProxy = null;

            // The proxy type follows the trigger setting, so one action watches only enter, stay
            // or exit events.
            switch (trigger)
            {
                case TriggerType.OnTriggerEnter:
                    cachedProxy = PlayMakerFSM.GetEventHandlerComponent<PlayMakerTriggerEnter>(gameObject);
                    break;
                case TriggerType.OnTriggerStay:
                    cachedProxy = PlayMakerFSM.GetEventHandlerComponent<PlayMakerTriggerStay>(gameObject);
                    break;
                case TriggerType.OnTriggerExit:
                    cachedProxy = PlayMakerFSM.GetEventHandlerComponent<PlayMakerTriggerExit>(gameObject);
                    break;
            }

            if (cachedProxy != null)
            {
                // The delegate captures this call's gameObject, so each object's callback reports
                // its own object. The tag is checked on the other collider, but the watched
                // object, not the other collider's object, goes into storeCollider.
                PlayMakerProxyBase.TriggerEvent callback = delegate (Collider other)
                {
                    if (TagMatches(collideTag, other))
                    {
                        storeCollider.Value = gameObject;
                        Fsm.Event(sendEvent);
                    }
                };
                cachedProxy.AddTriggerEventCallback(callback);
                // This exact delegate instance is kept because RemoveTriggerEventCallback needs
                // the same instance, and a newly created one would not match it.
                cachedCallbacks[index] = callback;
            }

            cachedProxies[index] = cachedProxy;
        }

        // Remove a callback delegate.
        void RemoveCallback(PlayMakerProxyBase cachedProxy, PlayMakerProxyBase.TriggerEvent callback)
        {
            if (cachedProxy == null || callback == null) return;

            switch (trigger)
            {
                case TriggerType.OnTriggerEnter:
                    cachedProxy.RemoveTriggerEventCallback(callback);
                    break;
                case TriggerType.OnTriggerStay:
                    cachedProxy.RemoveTriggerEventCallback(callback);
                    break;
                case TriggerType.OnTriggerExit:
                    cachedProxy.RemoveTriggerEventCallback(callback);
                    break;
            }
        }

        public override string ErrorCheck()
        {
            string error = null;

            // Concatenating onto null yields just the message. Only a missing array is flagged
            // here, not an empty one.
            if (gameObjects == null)
            {
                error += "Missing GameObjects array.\n";
            }

            return error;
        }
    }
}
