/*
 * Handles the client side of chat. Incoming player, system and red-envelope messages are turned
 * into ChatInfo entries. Each entry is filed into every per-tag history list whose tag covers its
 * channel, and the sender's PlayerBaseInfo is cached by id. Private messages go to FriendLogic
 * instead. Most incoming messages are also broadcast to the UI through Messenger. The class also
 * keeps a list of recent chat strings, the set of voice URLs already played and the URL now
 * playing. RegistLogicMsg must run before any handler receives messages.
 */
using System.Collections.Generic;
using System;
using Protocols;
using Error = Protocols.Error;

public class ChatLogic : LogicModule
{
    #region singleton

    /// <summary>
    /// Created lazily by Instance and reset by ClearLogicData, so the next access after a clear
    /// builds a new, empty instance.
    /// </summary>
    static private ChatLogic s_ChatLogic = null;
    #endregion

    /// <summary>
    /// Latest base info per player id, taken from chat and red-envelope messages; a later message
    /// for the same id replaces the entry.
    /// </summary>
    private Dictionary<ulong, PlayerBaseInfo> m_PlayerInfos = new Dictionary<ulong, PlayerBaseInfo>();

    private List<string> m_NearestChatList = new List<string>();
    public List<string> NearestChatList
    {
        get { return m_NearestChatList; }
    }

    /// <summary>
    /// URLs passed to AddReadedVoice; JudgeVoiceReaded only tests membership in this set.
    /// </summary>
    private HashSet<string> m_VoiceUrls = new HashSet<string>();
    /// <summary>
    /// Null when nothing is playing; StopVoice only acts when this is set.
    /// </summary>
    public string CurPlayingVoiceUrl = null;

    public bool IsRecording { get; set; }

    static public ChatLogic Instance
    {
        get
        {
            if (s_ChatLogic == null)
                s_ChatLogic = new ChatLogic();
            return s_ChatLogic;
        }
    }

    /// <summary>
    /// Returns null for an id that has not appeared in a received chat or red-envelope message.
    /// </summary>
    public PlayerBaseInfo GetPlayerInfoById(ulong id)
    {
        if (m_PlayerInfos.ContainsKey(id))
            return m_PlayerInfos[id];
        else
            return null;
    }

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_CHAT_PLAYER_Ntf, OnHandlePlayerNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_CHAT_PLAYER_RSP, OnHandlePlayerRSP);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_CHAT_SYSTEM_Ntf, OnHandleSystemNtf);
    }

    /// <summary>
    /// Drops the message entirely, without caching the sender, while there is no main player.
    /// </summary>
    private void OnHandlePlayerNtf(Protocol protocol)
    {
        if (GamePlayer.MainPlayer == null)
            return;

        PlayerChatNtf ntf = protocol.GetBody() as PlayerChatNtf;
        // The sender is cached before the blacklist check, so even a message that is then dropped
        // updates the cached info.
        if (m_PlayerInfos.ContainsKey(ntf.info.id))
            m_PlayerInfos[ntf.info.id] = ntf.info;
        else
            m_PlayerInfos.Add(ntf.info.id, ntf.info);

        // Private messages never reach the tag lists here; they are handed to FriendLogic alone.
        if (ntf.req.channel == EChatChannel.Private)
        {
            FriendLogic.Instance.OnHandleChatPlayerNtf(ntf);
        }
        else
        {
            // Both loudspeaker channels skip the blacklist, so loudspeaker messages from
            // blacklisted senders are still shown.
            if (ntf.req.channel != EChatChannel.SmallLoudSpeaker && ntf.req.channel != EChatChannel.BigLoudSpeaker && FriendLogic.Instance.WrapBlacks.ContainsKey(ntf.info.id))
                return;
            AddChatNtf(new ChatInfo(ntf));
            Messenger<PlayerChatNtf>.Broadcast("L2U_Chat_PlayerChatNtf", ntf);
        }
    }

    /// <summary>
    /// Only failures are shown, as a bubble tip whose text is looked up by the error enum's name;
    /// success does nothing.
    /// </summary>
    private void OnHandlePlayerRSP(Protocol protocol)
    {
        PlayerChatRsp rsp = (protocol.GetBody() as PlayerChatRsp);
        if (rsp.errCode != Error.ErrorID.Success)
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errCode.ToString()));
    }

    private void OnHandleSystemNtf(Protocol protocol)
    {
        SystemChatNtf ntf = (protocol.GetBody() as SystemChatNtf);
        // The as-cast yields null for any other body type, and such a message is ignored.
        if (ntf != null)
        {
            ProcessSystemChatNtf(ntf);
            CommonUI.Instance.AnnounceTips.Push(EAnnounceType.Normal, ntf.message);
            Messenger<SystemChatNtf>.Broadcast("L2U_Chat_SystemChatNtf", ntf);
        }
    }

    public void ProcessSystemChatNtf(SystemChatNtf ntf)
    {
        AddChatNtf(new ChatInfo(ntf));
    }

    public void ProcessRedEnvelope(RedEnvelopeInfo info)
    {
        if (m_PlayerInfos.ContainsKey(info.baseInfo.id))
        {
            m_PlayerInfos[info.baseInfo.id] = info.baseInfo;
        }
        else
        {
            m_PlayerInfos.Add(info.baseInfo.id, info.baseInfo);
        }
        AddChatNtf(new ChatInfo(info));
    }

    /// <summary>
    /// The voice parameters default to an empty URL and zero seconds, so text messages can omit
    /// them.
    /// </summary>
    public void SendPlayerChatReq(EChatChannel channel, bool isVoice, UInt64 targetID, string message, string voiceUrl = "", int voiceSeconds = 0)
    {
        PlayerChatReq req = new PlayerChatReq();
        req.channel = channel;
        req.isVoice = isVoice;
        req.targetID = targetID;
        req.message = message;
        req.voiceUrl = voiceUrl;
        req.voiceSeconds = voiceSeconds;

        ClientNet.SendMessage(req);
    }

    #region 外部接口

    /// <summary>
    /// 清空帐户相关的逻辑数据
    /// </summary>
    public override void ClearLogicData()
    {
        s_ChatLogic = null;
    }

    /// <summary>
    /// The end event carries the URL before the field is cleared, so listeners can tell which voice
    /// stopped.
    /// </summary>
    public void StopVoice()
    {
        // 停止语音播放
        if (CurPlayingVoiceUrl != null)
        {
            PSpeechLogic.StopSpeech();
            Messenger<string>.Broadcast("U2U_Chat_PlayVoiceEnd", CurPlayingVoiceUrl);
            CurPlayingVoiceUrl = null;
        }
    }

    public void AddReadedVoice(string url)
    {
        m_VoiceUrls.Add(url);
    }

    public bool JudgeVoiceReaded(string url)
    {
        return m_VoiceUrls.Contains(url);
    }

    public string GetEmotionIconById(int id)
    {
        StaticData.ChatEmotionStaticData data = StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.ChatEmotionStaticData>(id);
        // The fallback icon name is used when the id has no static data entry.
        if (data != null)
            return data.Icon;
        else
            return "em101@2x";
    }

    /// <summary>
    /// A string already in the list is left where it is rather than moved to the front; new strings
    /// go to index 0. This method never trims the list.
    /// </summary>
    public void AddNearestChat(string str)
    {
        for (int i = 0; i < m_NearestChatList.Count; i++)
        {
            if (str == m_NearestChatList[i])
                return;
        }
        m_NearestChatList.Insert(0, str);
    }

    /// <summary>
    /// The five system channels share one label; any channel not listed returns null.
    /// </summary>
    static public string GetChannelName(EChatChannel channel)
    {
        switch (channel)
        {
            case EChatChannel.Current:
                return "Current";
            case EChatChannel.Private:
                return "Chat";
            case EChatChannel.City:
                return "Same City";
            case EChatChannel.DanceGroup:
                return "Group";
            case EChatChannel.SmallLoudSpeaker:
                return "Mini Speaker";
            case EChatChannel.BigLoudSpeaker:
                return "Loud- speaker";
            case EChatChannel.System_News:
            case EChatChannel.System_Maintenance:
            case EChatChannel.System_Emergent:
            case EChatChannel.System_Prompt:
            case EChatChannel.System_DanceGroup:
                return "System";
            default:
                return null;
        }
    }

    /// <summary>
    /// 判断某Channel是否在某Tag内
    /// </summary>
    static public bool GetTagContainsChannel(EChatTag tag, EChatChannel channel)
    {
        // The same channel can belong to several tags. For example, System_Emergent is in System,
        // Multiple, Current, DanceGroup, City and MiniMultiple. A tag not handled here returns
        // false.
        switch (tag)
        {
            case EChatTag.System:
                if (channel == EChatChannel.System_News || channel == EChatChannel.System_Emergent
                    || channel == EChatChannel.System_Prompt || channel == EChatChannel.System_DanceGroup
                    || channel == EChatChannel.System_Maintenance)
                    return true;
                return false;
            case EChatTag.loudSpeaker:
            case EChatTag.MiniLoudSpeaker:
                if (channel == EChatChannel.SmallLoudSpeaker || channel == EChatChannel.BigLoudSpeaker)
                    return true;
                return false;
            case EChatTag.Multiple:
                return true;
            case EChatTag.Current:
                if (channel == EChatChannel.Current || channel == EChatChannel.System_Emergent
                    || channel == EChatChannel.System_Maintenance || channel == EChatChannel.System_Prompt)
                    return true;
                return false;
            case EChatTag.DanceGroup:
                if (channel == EChatChannel.DanceGroup || channel == EChatChannel.System_Emergent
                    || channel == EChatChannel.System_DanceGroup)
                    return true;
                return false;
            case EChatTag.City:
                if (channel == EChatChannel.City || channel == EChatChannel.System_Emergent
                    || channel == EChatChannel.System_Maintenance)
                    return true;
                return false;
            case EChatTag.MiniMultiple:
                if (channel != EChatChannel.BigLoudSpeaker && channel != EChatChannel.SmallLoudSpeaker)
                    return true;
                return false;
        }
        return false;
    }
    #endregion

    #region 内部实现

    /// <summary>
    /// One history list per tag. A single ChatInfo object may be shared by several lists.
    /// </summary>
    private List<ChatInfo> m_MultipleTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_CurrentTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_DanceGroupTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_CityTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_LoudSpeakerTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_SystemTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_MiniLoudSpeakerTagChatNtfs = new List<ChatInfo>();
    private List<ChatInfo> m_MiniMultipleTagChatNtfs = new List<ChatInfo>();
    /// <summary>
    /// Handles the same eight tags as GetTagContainsChannel, so the null return is never reached
    /// from AddChatNtf.
    /// </summary>
    public List<ChatInfo> GetChatTagData(EChatTag tag)
    {
        switch (tag)
        {
            case EChatTag.System:
                return m_SystemTagChatNtfs;
            case EChatTag.loudSpeaker:
                return m_LoudSpeakerTagChatNtfs;
            case EChatTag.Multiple:
                return m_MultipleTagChatNtfs;
            case EChatTag.Current:
                return m_CurrentTagChatNtfs;
            case EChatTag.DanceGroup:
                return m_DanceGroupTagChatNtfs;
            case EChatTag.City:
                return m_CityTagChatNtfs;
            case EChatTag.MiniLoudSpeaker:
                return m_MiniLoudSpeakerTagChatNtfs;
            case EChatTag.MiniMultiple:
                return m_MiniMultipleTagChatNtfs;
        }
        return null;
    }

    private void AddChatNtf(ChatInfo chatNtf)
    {
        // Walks every EChatTag value. A BigLoudSpeaker message, for example, lands in loudSpeaker,
        // MiniLoudSpeaker and Multiple, but not MiniMultiple.
        foreach (EChatTag tag in Enum.GetValues(typeof(EChatTag)))
        {
            if (GetTagContainsChannel(tag, chatNtf.Channel))
            {
                List<ChatInfo> ntfs = GetChatTagData(tag);
                ntfs.Add(chatNtf);
                // Trimming right after each single add keeps every list at no more than 50
                // entries.
                CheckChatNtfLen(ntfs);
            }
        }
    }

    private void CheckChatNtfLen(List<ChatInfo> ntfs)
    {
        // Every branch applies the same limit. Once a list passes 50 entries, its oldest entry at
        // index 0 is dropped.
        if (ntfs == m_MiniLoudSpeakerTagChatNtfs)
        {
            if (ntfs.Count > 50)
                ntfs.RemoveAt(0);
        }
        else if (ntfs == m_MiniMultipleTagChatNtfs)
        {
            if (ntfs.Count > 50)
                ntfs.RemoveAt(0);
        }
        else
        {
            if (ntfs.Count > 50)
                ntfs.RemoveAt(0);
        }
    }
    #endregion
}
