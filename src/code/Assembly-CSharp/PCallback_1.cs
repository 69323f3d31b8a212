/// <summary>
/// Void callback that takes one argument of the generic type T.
/// </summary>
public delegate void PCallback<T>(T arg1);
