/*
 * Stores listeners as plain Delegate lists per event name and dispatches each broadcast by casting
 * every listener to the Callback type matching the broadcast's arguments. A broadcast works on a
 * copy of the list, so listeners that add or remove handlers during it change only later
 * broadcasts. Emptied lists are removed, so a name stays in the table only while it has listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// The one table of event listeners keyed by event name: Messenger, Messenger<T>, Messenger<T, U> and the
/// L2U/U2U/P2U channels of EventManager are views over it.
public static class MessengerTable
{
    private static readonly Dictionary<string, List<Delegate>> s_EventTable = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string eventType, Delegate handler)
    {
        // Null names or handlers are ignored, which also keeps null out of the dictionary keys.
        if (eventType == null || handler == null)
        {
            return;
        }
        List<Delegate> list;
        if (!s_EventTable.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            s_EventTable.Add(eventType, list);
        }
        list.Add(handler);
    }

    public static void RemoveListener(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (eventType == null || handler == null || !s_EventTable.TryGetValue(eventType, out list))
        {
            return;
        }
        // Delegate equality compares target and method, so a fresh delegate made from the same
        // method on the same object removes the earlier one.
        int index = list.LastIndexOf(handler);
        if (index >= 0)
        {
            list.RemoveAt(index);
        }
        // An emptied list is dropped so that GetListeners falls back to its empty array.
        if (list.Count == 0)
        {
            s_EventTable.Remove(eventType);
        }
    }

    public static Delegate[] GetListeners(string eventType)
    {
        List<Delegate> list;
        if (eventType != null && s_EventTable.TryGetValue(eventType, out list))
        {
            // A copy, so the broadcast loop is unaffected by listeners that change the list.
            return list.ToArray();
        }
        return new Delegate[0];
    }

    public static void Broadcast(string eventType)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback cb = d as Callback;
            if (cb != null)
            {
                cb();
            }
            else
            {
                // A listener of another delegate type is logged and skipped, and the loop goes on
                // to the rest.
                LogMismatch(eventType, d);
            }
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback<T> cb = d as Callback<T>;
            if (cb != null)
            {
                cb(arg1);
            }
            else
            {
                LogMismatch(eventType, d);
            }
        }
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback<T, U> cb = d as Callback<T, U>;
            if (cb != null)
            {
                cb(arg1, arg2);
            }
            else
            {
                LogMismatch(eventType, d);
            }
        }
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback<T, U, V> cb = d as Callback<T, U, V>;
            if (cb != null)
            {
                cb(arg1, arg2, arg3);
            }
            else
            {
                LogMismatch(eventType, d);
            }
        }
    }

    private static void LogMismatch(string eventType, Delegate listener)
    {
        Debug.LogWarning("Event " + eventType + " was broadcast with other argument types than its listener " + listener.GetType());
    }
}
