/// <summary>
/// Enum of chat link kinds, holding a single member.
/// </summary>
public enum EChatLinkType
{
    UgreGuildLeader
}
