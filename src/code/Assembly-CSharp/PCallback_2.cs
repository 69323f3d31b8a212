/// <summary>
/// Void callback that takes two generic arguments, T and then U.
/// </summary>
public delegate void PCallback<T, U>(T arg1, U arg2);
