/// <summary>
/// Typed front for one-argument events: adding and removing listeners, and broadcasting, all
/// forward to MessengerTable, keyed by the same event name string, with a T argument.
/// </summary>
public static class Messenger<T>
{
    public static void AddListener(string eventType, Callback<T> handler)
    {
        MessengerTable.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerTable.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1);
    }
}
