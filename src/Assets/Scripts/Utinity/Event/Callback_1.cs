/// <summary>
/// Listener for one-argument events; it is called only when the broadcast's type argument matches.
/// </summary>
public delegate void Callback<T>(T arg1);
