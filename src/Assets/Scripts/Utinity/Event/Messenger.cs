/// <summary>
/// Forwards no-argument broadcasts by name to MessengerTable's listeners.
/// </summary>
public static class Messenger
{
    public static void Broadcast(string eventType)
    {
        MessengerTable.Broadcast(eventType);
    }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        MessengerTable.Broadcast(eventType);
    }
}
