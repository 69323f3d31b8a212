/// <summary>
/// Player movement modes: Sit is zero, then Stand and Walk, with Fly at three.
/// </summary>
public enum PlayerMoveType
{
    Sit,
    Stand,
    Walk,
    Fly
}
