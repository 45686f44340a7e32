/*
 * Holds a list of named boolean flags as an asset created from the editor. Every lookup is a
 * linear search by exact name. Reading a name that isn't in the list returns false, and writing to
 * one only logs a warning rather than adding an entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AddScritableObjectForEventBoolValue", menuName = "ScriptableObjects/AddScritableObjectForEventBoolValue", order = 1)]
public class AddScritableObjectForEventBoolValue : ScriptableObject
{
    [System.Serializable]
    public class EventBoolData
    {
        public string eventName;
        public bool value;
    }

    [Header("Event Bool List")]  // ← ここでインスペクター上に「Event Bool List」という見出しを表示
    public List<EventBoolData> eventBoolList = new List<EventBoolData>();

    public bool GetEventBool(string eventName)
    {
        // Find returns the first match, so if a name appears twice only its earliest entry is ever
        // read or written.
        var eventBool = eventBoolList.Find(x => x.eventName == eventName);
        return eventBool != null && eventBool.value;
    }

    public void SetEventBool(string eventName, bool value)
    {
        var eventBool = eventBoolList.Find(x => x.eventName == eventName);
        if (eventBool != null)
        {
            eventBool.value = value;
        }
        else
        {
            Debug.LogWarning("EventBool not found : " + eventName);
        }
    }

    public bool HasEvent(string eventName)
    {
        return eventBoolList.Exists(x => x.eventName == eventName);
    }
}
