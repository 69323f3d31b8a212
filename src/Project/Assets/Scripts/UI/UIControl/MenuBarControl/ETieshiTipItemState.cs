/// <summary>
/// States of a tip item: still, moving up or moving left.
/// </summary>
public enum ETieshiTipItemState
{
    Normal,
    MovingUp,
    MovingLeft
}
