using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide publish/subscribe: listeners registered for an EventID are all called, in the
/// order they were added, each time that ID is posted. Listeners are never removed.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    public static EventDispatcher Instance;

    private readonly Dictionary<EventID, Action<object>> _listeners = new Dictionary<EventID, Action<object>>();

    private void Awake()
    {
        // Set in Awake because panels register their listeners in Start.
        Instance = this;
    }

    /// <summary>
    /// Declared here so that calls on Instance bind to these methods and not to the
    /// EventDispatcherExtension methods of the same names, which forward to them.
    /// </summary>
    public void RegisterListener(EventID eventID, Action<object> callback)
    {
        if (_listeners.TryGetValue(eventID, out Action<object> current))
        {
            _listeners[eventID] = current + callback;
        }
        else
        {
            _listeners.Add(eventID, callback);
        }
    }

    /// <summary>
    /// param may be null; an ID with no listener is ignored.
    /// </summary>
    public void PostEvent(EventID eventID, object param)
    {
        if (_listeners.TryGetValue(eventID, out Action<object> callback) && callback != null)
        {
            callback(param);
        }
    }
}
