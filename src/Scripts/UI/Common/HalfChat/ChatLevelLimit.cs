using Protocols;

public static class ChatLevelLimit
{
    public static bool ChatLevelLimitByChannel(EChatChannel channel, ulong targetId = 0)
    {
        return JudgeLevel(channel, targetId, ServerSetting.ChatSetting.chatLevelLimit, "Chat_LevelLimit");
    }

    public static bool VoiceChatLevelLimitByChannel(EChatChannel channel, ulong targetId = 0)
    {
        return JudgeLevel(channel, targetId, ServerSetting.ChatSetting.voiceChatLevelLimit, "Chat_VoiceLevelLimit");
    }

    private static bool JudgeLevel(EChatChannel channel, ulong targetId, int limitLevel, string tipKey)
    {
        if (channel == EChatChannel.Private && FriendLogic.Instance.GetRelationById(targetId) == ERelationType.Friend)
        {
            return true;
        }
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.Level < limitLevel)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(tipKey, limitLevel.ToString()));
            return false;
        }
        return true;
    }
}
