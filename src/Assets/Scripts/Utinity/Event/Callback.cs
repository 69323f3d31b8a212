/// <summary>
/// Listener signature for events broadcast without arguments through MessengerTable.
/// </summary>
public delegate void Callback();
