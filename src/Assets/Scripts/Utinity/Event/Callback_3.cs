/// <summary>
/// Listener for three-argument events; it is called only when all broadcast types match in order.
/// </summary>
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
