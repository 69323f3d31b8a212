/// <summary>
/// Lists seven couple message kinds, numbered from zero in declaration order.
/// </summary>
public enum CoupleMsgType
{
    NormalMessage,
    StartLove,
    BreakUp,
    BreakUpMarry,
    Festival,
    FinishWish,
    GetCoupleCloth
}
