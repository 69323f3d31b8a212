public enum EPlayerSubJoinType
{
    Audiance
}
