/// <summary>
/// Message kind of a message box item, Notification through MissingInfo.
/// </summary>
public enum EMsgBoxItemMsgType
{
    Notification,
    Ads,
    Record,
    MissingInfo
}
