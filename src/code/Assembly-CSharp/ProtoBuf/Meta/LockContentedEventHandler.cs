/*
 * Event handler signature for lock-contention events, raised with LockContentedEventArgs.
 */
namespace ProtoBuf.Meta
{
    public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);
}
