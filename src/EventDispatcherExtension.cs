/*
 * Lets any MonoBehaviour register listeners or post events on the shared EventDispatcher.Instance
 * with extension-call syntax.
 */
using System;
using UnityEngine;

public static class EventDispatcherExtension
{
    public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
    {
        EventDispatcher.Instance.RegisterListener(eventID, callback);
    }

    public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param)
    {
        EventDispatcher.Instance.PostEvent(eventID, param);
    }

    /// <summary>
    /// Posts with a null payload, so callbacks registered for this ID receive null.
    /// </summary>
    public static void PostEvent(this MonoBehaviour sender, EventID eventID)
    {
        EventDispatcher.Instance.PostEvent(eventID, null);
    }
}
