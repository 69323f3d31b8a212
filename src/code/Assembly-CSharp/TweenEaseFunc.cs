/// <summary>
/// Easing function: takes the start, end and percent floats and returns a float.
/// </summary>
public delegate float TweenEaseFunc(float fFrom, float fTo, float fPercent);
