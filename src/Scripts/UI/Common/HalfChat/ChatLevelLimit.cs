/*
 * Gates text chat and voice chat on the main player's level, with both limits read from the server
 * chat settings. Both public checks go through JudgeLevel: a private message to a friend always
 * passes, and otherwise a player below the limit gets a bubble tip and a false result.
 */
using Protocols;

public static class ChatLevelLimit
{
    public static bool ChatLevelLimitByChannel(EChatChannel channel, ulong targetId = 0)
    {
        return JudgeLevel(channel, targetId, ServerSetting.ChatSetting.chatLevelLimit, "Chat is open at level ");
    }

    public static bool VoiceChatLevelLimitByChannel(EChatChannel channel, ulong targetId = 0)
    {
        return JudgeLevel(channel, targetId, ServerSetting.ChatSetting.voiceChatLevelLimit, "Voice chat is open at level ");
    }

    private static bool JudgeLevel(EChatChannel channel, ulong targetId, int limitLevel, string tipHead)
    {
        if (channel == EChatChannel.Private && FriendLogic.Instance.GetRelationById(targetId) == ERelationType.Friend)
        {
            return true;
        }
        // For example, level 9 against a limit of 10 pushes "Chat is open at level 10" and returns
        // false, while level 10 passes.
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.Level < limitLevel)
        {
            CommonUI.Instance.BubbleTips.Push(tipHead + limitLevel);
            return false;
        }
        return true;
    }
}
