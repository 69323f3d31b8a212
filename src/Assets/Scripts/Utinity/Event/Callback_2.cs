/// <summary>
/// Listener for two-argument events; it is called only when both broadcast types match in order.
/// </summary>
public delegate void Callback<T, U>(T arg1, U arg2);
