/// <summary>
/// Two modes, zero and one, that select whether a listener is required.
/// </summary>
public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER
}
