/*
 * Wraps a FriendInfo with a read flag and its private chat history; FriendControl looks these
 * wrappers up by id and sets isReaded to true when their chat is shown or updated.
 */
using System.Collections.Generic;
using Protocols;

public class WrapFriendInfo
{
    public FriendInfo friendInfo;
    public bool isReaded = true;
    public List<ChatInfo> privateChats = new List<ChatInfo>();

    public WrapFriendInfo(FriendInfo info)
    {
        friendInfo = info;
    }
}
