/// <summary>
/// Two-argument broadcast front: both overloads pass the event name and its two values on to
/// MessengerTable.Broadcast.
/// </summary>
public static class Messenger<T, U>
{
    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType, arg1, arg2);
    }
}
