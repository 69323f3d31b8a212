/// Listeners and broadcasts of the logic-to-UI (L2U), UI-to-UI (U2U) and platform-to-UI (P2U) events:
/// all three channels are views over the one table of MessengerTable, keyed by the event name.
public static class EventManager
{
    /// <summary>
    /// Handlers are kept as passed with no duplicate check, so adding one twice runs it twice per
    /// broadcast and needs two removes.
    /// </summary>
    public static void AddL2UEventListener(string eventType, Callback handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    /// <summary>
    /// Removes one copy, the last one added; an unknown name or handler does nothing.
    /// </summary>
    public static void RemoveL2UEventListener(string eventType, Callback handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Reaches only listeners registered as a no-argument Callback; any other listener under the
    /// name logs a warning and is skipped.
    /// </summary>
    public static void BroadcastL2UEvent(string eventType)
    {
        MessengerTable.Broadcast(eventType);
    }

    public static void BroadcastL2UEvent(string eventType, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType);
    }

    /// <summary>
    /// The handler is found later only by a broadcast whose type arguments match it exactly.
    /// </summary>
    public static void AddL2UEventListener<T>(string eventType, Callback<T> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveL2UEventListener<T>(string eventType, Callback<T> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// T comes from the call site's static type, so broadcasting an int to a Callback&lt;long&gt;
    /// listener logs a mismatch rather than calling it.
    /// </summary>
    public static void BroadcastL2UEvent<T>(string eventType, T arg1)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }

    public static void BroadcastL2UEvent<T>(string eventType, T arg1, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }

    public static void AddL2UEventListener<T, U>(string eventType, Callback<T, U> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveL2UEventListener<T, U>(string eventType, Callback<T, U> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Argument order is part of the match: a Callback&lt;int, string&gt; listener is skipped by a
    /// broadcast of a string and then an int.
    /// </summary>
    public static void BroadcastL2UEvent<T, U>(string eventType, T arg1, U arg2)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastL2UEvent<T, U>(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2);
    }

    public static void AddL2UEventListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveL2UEventListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Three arguments follow the same exact-type rule as the one- and two-argument broadcasts.
    /// </summary>
    public static void BroadcastL2UEvent<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2, arg3);
    }

    public static void BroadcastL2UEvent<T, U, V>(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2, arg3);
    }

    /// <summary>
    /// Because the table is shared, a listener added here also runs for an L2U or P2U broadcast of
    /// the same name and argument types.
    /// </summary>
    public static void AddU2UEventListener(string eventType, Callback handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveU2UEventListener(string eventType, Callback handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Listeners run synchronously in the order they were added, before this returns.
    /// </summary>
    public static void BroadcastU2UEvent(string eventType)
    {
        MessengerTable.Broadcast(eventType);
    }

    public static void BroadcastU2UEvent(string eventType, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType);
    }

    /// <summary>
    /// As with the other adders, registering during a broadcast of the same name takes effect only
    /// from the next broadcast.
    /// </summary>
    public static void AddU2UEventListener<T>(string eventType, Callback<T> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveU2UEventListener<T>(string eventType, Callback<T> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    public static void BroadcastU2UEvent<T>(string eventType, T arg1)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }

    public static void BroadcastU2UEvent<T>(string eventType, T arg1, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }

    public static void AddU2UEventListener<T, U>(string eventType, Callback<T, U> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveU2UEventListener<T, U>(string eventType, Callback<T, U> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    public static void BroadcastU2UEvent<T, U>(string eventType, T arg1, U arg2)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastU2UEvent<T, U>(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2);
    }

    public static void AddU2UEventListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveU2UEventListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    public static void BroadcastU2UEvent<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2, arg3);
    }

    public static void BroadcastU2UEvent<T, U, V>(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2, arg3);
    }

    /// <summary>
    /// P2U offers a no-argument broadcast but only one-argument adders, so no-argument listeners
    /// for it must come through the L2U or U2U adders.
    /// </summary>
    public static void BroadcastP2UEvent(string eventType)
    {
        MessengerTable.Broadcast(eventType);
    }

    /// <summary>
    /// Removal needs the same delegate type as the add; a Callback&lt;T&gt; for another T is not
    /// found.
    /// </summary>
    public static void AddP2UEventListener<T>(string eventType, Callback<T> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveP2UEventListener<T>(string eventType, Callback<T> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Passes arg1 to every Callback&lt;T&gt; listener for the name; if none is registered, nothing
    /// happens.
    /// </summary>
    public static void BroadcastP2UEvent<T>(string eventType, T arg1)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }
}
