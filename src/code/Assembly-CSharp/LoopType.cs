/// <summary>
/// Repeat modes: None is zero, Loop is one and Pingpong is two.
/// </summary>
public enum LoopType
{
    None,
    Loop,
    Pingpong
}
