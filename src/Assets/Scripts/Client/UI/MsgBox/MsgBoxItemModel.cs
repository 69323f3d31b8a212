/*
 * Holds one message; MsgType and BeRead set the button icon, and the actions run on check or
 * clear.
 */
using System;
public class MsgBoxItemModel
{
    public EMsgBoxItemIconType IconType { get; set; }
    public EMsgBoxItemMsgType MsgType { get; set; }
    public Action OnCheckAction { get; set; }
    public Action OnIgnoreAction { get; set; }
    public bool BeRead { get; set; }
    public string MsgText { get; set; }
    public DateTime ReceivedTime { get; set; }
}
