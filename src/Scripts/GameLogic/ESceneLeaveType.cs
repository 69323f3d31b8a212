/// <summary>
/// Scene leave kinds with explicit, non-contiguous values, so the numbers, not the order, carry
/// meaning.
/// </summary>
public enum ESceneLeaveType
{
    KickRole = 3,
    ChangeScene = 4,
    GBReady = 6
}
