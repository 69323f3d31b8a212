/// <summary>
/// Tween completion callback with no arguments and no result.
/// </summary>
public delegate void TweenFinishCB();
