/// <summary>
/// Void callback that takes three generic arguments: T, U and V.
/// </summary>
public delegate void PCallback<T, U, V>(T arg1, U arg2, V arg3);
