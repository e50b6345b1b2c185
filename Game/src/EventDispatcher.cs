using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide event hub: listeners register a callback per EventID and every post reaches them all.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    private static EventDispatcher s_instance;

    private Dictionary<EventID, Action<Component, object>> _listeners = new Dictionary<EventID, Action<Component, object>>();

    public static EventDispatcher Instance
    {
        get
        {
            // Made on first use, and again after a scene change destroyed the last one.
            if (s_instance == null)
            {
                s_instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
            }
            return s_instance;
        }
    }

    public void RegisterListener(EventID eventID, Action<Component, object> callback)
    {
        if (_listeners.ContainsKey(eventID))
        {
            _listeners[eventID] += callback;
        }
        else
        {
            _listeners.Add(eventID, callback);
        }
    }

    public void PostEvent(EventID eventID, Component sender, object param)
    {
        Action<Component, object> callback;
        if (_listeners.TryGetValue(eventID, out callback))
        {
            callback(sender, param);
        }
    }
}
