/// <summary>
/// Two chat line element kinds: MiniChatElem and HornMiniChatElem.
/// </summary>
public enum EChatElemType
{
    MiniChatElem,
    HornMiniChatElem
}
