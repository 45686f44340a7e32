// Part of the stand-in for PlayMaker (a Unity plug-in, which can't be had here): the event proxies,
// components that relay the trigger messages of their GameObject to the callbacks that actions add.
using UnityEngine;

public abstract class PlayMakerProxyBase : MonoBehaviour
{
    public delegate void TriggerEvent(Collider other);

    protected TriggerEvent TriggerEventCallback;

    public void AddTriggerEventCallback(TriggerEvent triggerEvent) => TriggerEventCallback += triggerEvent;
    public void RemoveTriggerEventCallback(TriggerEvent triggerEvent) => TriggerEventCallback -= triggerEvent;
}

public class PlayMakerTriggerEnter : PlayMakerProxyBase
{
    void OnTriggerEnter(Collider other) => TriggerEventCallback?.Invoke(other);
}

public class PlayMakerTriggerStay : PlayMakerProxyBase
{
    void OnTriggerStay(Collider other) => TriggerEventCallback?.Invoke(other);
}

public class PlayMakerTriggerExit : PlayMakerProxyBase
{
    void OnTriggerExit(Collider other) => TriggerEventCallback?.Invoke(other);
}
