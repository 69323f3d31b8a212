public enum EAuditionInputType
{
    None,
    Left,
    Up,
    Right,
    Down
}
