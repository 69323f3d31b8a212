/// <summary>
/// Sources an operation can come from, with None as value 0.
/// </summary>
public enum EOperateFromType
{
    None,
    Friend,
    Friend_BlackList,
    WaitingRoom,
    WeddingRoom,
    MyDanceGroup,
    Wish,
    Invitation
}
