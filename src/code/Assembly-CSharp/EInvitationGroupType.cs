/// <summary>
/// Groups an invitation can target: Friend, Wutuan or Random.
/// </summary>
public enum EInvitationGroupType
{
    Friend,
    Wutuan,
    Random
}
