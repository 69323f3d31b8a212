/*
 * Client-side friend state kept in a singleton created on first use. Friends, blacklist and
 * strangers are dictionaries of wrapped infos keyed by role id, alongside recommend, search and
 * nearby lists. Server messages bound in RegistLogicMsg update these collections and broadcast UI
 * events, and the Load methods only send requests. MoveTo and SetFriends reuse a player's existing
 * wrapper, so private chat history follows the player across relations.
 */
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

public class FriendLogic : LogicModule
{
    private static FriendLogic s_FriendLogic = null;

    /// <summary>
    /// Cap on stored private chats per player; the oldest chats are dropped first.
    /// </summary>
    private const int MaxPrivateChatCount = 50;

    private Dictionary<ulong, WrapFriendInfo> m_WrapFriends = new Dictionary<ulong, WrapFriendInfo>();
    private Dictionary<ulong, WrapFriendInfo> m_WrapBlacks = new Dictionary<ulong, WrapFriendInfo>();
    /// <summary>
    /// Holds wrappers created for private chats with players not already held as friends or
    /// strangers.
    /// </summary>
    private Dictionary<ulong, WrapFriendInfo> m_WrapStrangers = new Dictionary<ulong, WrapFriendInfo>();
    /// <summary>
    /// Keyed by string, unlike the others, and not emptied by ClearLogicData.
    /// </summary>
    private Dictionary<string, MomoFriendInfo> m_MomoFriends = new Dictionary<string, MomoFriendInfo>();
    private List<FriendInfo> m_RecommendFriends = new List<FriendInfo>();
    private List<FriendInfo> m_SearchFriends = new List<FriendInfo>();
    /// <summary>
    /// Replaced as a whole by AddNearPlayers; OnHandleNearbyRoleInfoRsp fills in each entry's
    /// userInfo afterwards.
    /// </summary>
    private List<NearPlayerInfo> m_NearPlayers = new List<NearPlayerInfo>();

    public static FriendLogic Instance
    {
        get
        {
            if (s_FriendLogic == null)
            {
                // Created on first access and reused after that; ClearLogicData empties its data
                // but keeps the instance.
                s_FriendLogic = new FriendLogic();
            }
            return s_FriendLogic;
        }
    }

    public Dictionary<ulong, WrapFriendInfo> WrapFriends
    {
        get { return m_WrapFriends; }
    }

    public Dictionary<ulong, WrapFriendInfo> WrapBlacks
    {
        get { return m_WrapBlacks; }
    }

    public Dictionary<string, MomoFriendInfo> MomoFriends
    {
        get { return m_MomoFriends; }
    }

    public List<FriendInfo> RecommendFriends
    {
        get { return m_RecommendFriends; }
    }

    public List<FriendInfo> SearchFriends
    {
        get { return m_SearchFriends; }
    }

    /// <summary>
    /// Set when the matching list response arrives and reset by ClearLogicData.
    /// </summary>
    public bool HasInitFriendData { get; private set; }

    public bool HasInitBlackData { get; private set; }

    public override void RegistLogicMsg()
    {
        // Each protocol id is bound to its handler below; these handlers are the only paths in
        // this module that apply server updates.
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_GET_FRIEND_LIST_RSP, OnHandleGetFriendListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_GET_BLACK_LIST_RSP, OnHandleGetBlackListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_FRIEND_INFO_CHANGE_NTF, OnHandleFriendInfoChangeNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_SEARCH_FRIEND_RSP, OnHandleSearchFriendRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_APPLY_ADD_FRIEND_FAIL_RSP, OnHandleApplyAddFriendFailRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_BE_APPLY_ADD_FRIEND_NTF, OnHandleBeApplyAddFriendNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_ANSWER_APPLY_FRIEND_FAIL_RSP, OnHandleAnswerApplyFriendFailRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_REFUSE_APPLY_FRIEND_NTF, OnHandleRefuseApplyFriendNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_ADD_FRIEND_NTF, OnHandleAddFriendNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_RECOMMEND_FRIEND_RSP, OnHandleRecommendFriendRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_REMOVE_FRIEND_FAIL_RSP, OnHandleRemoveFriendFailRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_REMOVE_FRIEND_NTF, OnHandleRemoveFriendNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_ADD_BLACK_RSP, OnHandleAddBlackRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_REMOVE_BLACK_RSP, OnHandleRemoveBlackRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_FRIEND_CHANGE_REMARK_NAME_RSP, OnHandleChangeRemarkNameRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_NEARBY_ROLEINFO_RSP, OnHandleNearbyRoleInfoRsp);
    }

    public override void ClearLogicData()
    {
        m_WrapFriends.Clear();
        m_WrapBlacks.Clear();
        m_WrapStrangers.Clear();
        m_RecommendFriends.Clear();
        m_SearchFriends.Clear();
        m_NearPlayers.Clear();
        HasInitFriendData = false;
        HasInitBlackData = false;
    }

    /// <summary>
    /// Only sends the request; the list is stored in OnHandleGetFriendListRsp.
    /// </summary>
    public void LoadFriendData()
    {
        ClientNet.SendMessage(new GetFriendListReq());
    }

    public void LoadBlackData()
    {
        ClientNet.SendMessage(new GetBlackListReq());
    }

    public ERelationType GetRelationById(ulong id)
    {
        // Friend is checked before Black, so an id in both reports Friend; an id in neither,
        // strangers included, reports Stranger.
        if (m_WrapFriends.ContainsKey(id))
            return ERelationType.Friend;
        if (m_WrapBlacks.ContainsKey(id))
            return ERelationType.Black;
        return ERelationType.Stranger;
    }

    public int GetUnReadNum(ERelationType type)
    {
        // An unrecognised type gives null and so a count of 0; otherwise counts wrappers with
        // isReaded false.
        Dictionary<ulong, WrapFriendInfo> dict = GetWrapDict(type);
        int count = 0;
        if (dict != null)
        {
            foreach (var item in dict)
            {
                if (!item.Value.isReaded)
                    count++;
            }
        }
        return count;
    }

    public void OnHandleChatPlayerNtf(PlayerChatNtf ntf)
    {
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        bool isMine = ntf.info.id == myId;
        // Handles both directions: for a chat the local player sent, the other side is the target;
        // otherwise it is the sender.
        ulong otherId = isMine ? ntf.req.targetID : ntf.info.id;
        // Incoming chats from blacklisted players are dropped, while chats the local player sends
        // to them are still recorded.
        if (!isMine && m_WrapBlacks.ContainsKey(otherId))
            return;

        WrapFriendInfo wrap;
        // Looks in friends and then strangers. A new stranger wrapper copies the sender's profile
        // only for incoming chats, because on outgoing ones the notification's info is the local
        // player's own.
        if (!m_WrapFriends.TryGetValue(otherId, out wrap) && !m_WrapStrangers.TryGetValue(otherId, out wrap))
        {
            FriendInfo info = new FriendInfo();
            info.id = otherId;
            if (!isMine)
            {
                info.name = ntf.info.name;
                info.sex = ntf.info.sex;
                info.level = ntf.info.level;
                info.isVIP = ntf.info.isVIP;
                info.vipLevel = ntf.info.vipLevel;
                info.headIcon = ntf.info.headIcon;
                info.isOnline = true;
            }
            wrap = new WrapFriendInfo(info);
            m_WrapStrangers.Add(otherId, wrap);
        }

        ChatInfo chat = new ChatInfo(ntf);
        wrap.privateChats.Add(chat);
        // Keeps at most 50 chats; for example, the 51st chat evicts the oldest one.
        if (wrap.privateChats.Count > MaxPrivateChatCount)
            wrap.privateChats.RemoveAt(0);
        // Only incoming chats mark the conversation unread.
        if (!isMine)
            wrap.isReaded = false;
        EventManager.BroadcastL2UEvent<ChatInfo>("L2U_Friend_PrivateChatNtf", chat, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public List<string> GetUserIDs()
    {
        List<string> ids = new List<string>();
        for (int i = 0; i < m_NearPlayers.Count; i++)
        {
            // Players without a user id are skipped.
            if (!string.IsNullOrEmpty(m_NearPlayers[i].UserID))
                ids.Add(m_NearPlayers[i].UserID);
        }
        return ids;
    }

    public void AddNearPlayers(List<NearPlayerInfo> players)
    {
        // Replaces the whole list; a null argument just clears it.
        m_NearPlayers.Clear();
        if (players != null)
            m_NearPlayers.AddRange(players);
    }

    public List<NearPlayerInfo> GetNearPlyers(ENearPlayerType type)
    {
        List<NearPlayerInfo> list = new List<NearPlayerInfo>();
        for (int i = 0; i < m_NearPlayers.Count; i++)
        {
            NearPlayerInfo player = m_NearPlayers[i];
            // Players whose profile has not arrived yet are left out for every filter.
            if (player.userInfo == null)
                continue;
            // The Male and Female filters keep only the matching sex; any other type keeps every
            // player that has a profile.
            if ((type == ENearPlayerType.Male && (ESex)player.userInfo.sex != ESex.Male)
                || (type == ENearPlayerType.Female && (ESex)player.userInfo.sex != ESex.Female))
                continue;
            list.Add(player);
        }
        return list;
    }

    public Dictionary<ulong, WrapFriendInfo> GetWrapDict(ERelationType type)
    {
        switch (type)
        {
            case ERelationType.Friend:
                return m_WrapFriends;
            case ERelationType.Black:
                return m_WrapBlacks;
            case ERelationType.Stranger:
                return m_WrapStrangers;
        }
        // Unrecognised types give null, which GetUnReadNum checks for.
        return null;
    }

    /// <summary>
    /// Rebuilds the dictionary from a server list. A former stranger keeps their wrapper and chats,
    /// but gets the new info and leaves the stranger set. A null list leaves the dictionary empty.
    /// </summary>
    private void SetFriends(Dictionary<ulong, WrapFriendInfo> dict, List<FriendInfo> infos)
    {
        dict.Clear();
        if (infos == null)
            return;
        for (int i = 0; i < infos.Count; i++)
        {
            WrapFriendInfo wrap;
            if (m_WrapStrangers.TryGetValue(infos[i].id, out wrap))
            {
                m_WrapStrangers.Remove(infos[i].id);
                wrap.friendInfo = infos[i];
            }
            else
            {
                wrap = new WrapFriendInfo(infos[i]);
            }
            // Indexer assignment lets a duplicate id overwrite the earlier entry instead of
            // throwing.
            dict[infos[i].id] = wrap;
        }
    }

    /// <summary>
    /// Moves a player into dict from the first relation dictionary that holds them, checking
    /// friends, blacks and strangers in that order. It reuses that wrapper with the new info, or
    /// wraps the info fresh if none holds them.
    /// </summary>
    private void MoveTo(Dictionary<ulong, WrapFriendInfo> dict, FriendInfo info)
    {
        WrapFriendInfo wrap = null;
        if (m_WrapFriends.TryGetValue(info.id, out wrap))
            m_WrapFriends.Remove(info.id);
        else if (m_WrapBlacks.TryGetValue(info.id, out wrap))
            m_WrapBlacks.Remove(info.id);
        else if (m_WrapStrangers.TryGetValue(info.id, out wrap))
            m_WrapStrangers.Remove(info.id);

        if (wrap == null)
            wrap = new WrapFriendInfo(info);
        else
            wrap.friendInfo = info;
        dict[info.id] = wrap;
    }

    private void OnHandleGetFriendListRsp(Protocol protocol)
    {
        GetFriendListRsp rsp = protocol.GetBody() as GetFriendListRsp;
        if (rsp != null)
        {
            SetFriends(m_WrapFriends, rsp.friendList);
            // The flag is set before broadcasting, so listeners see the data as loaded.
            HasInitFriendData = true;
            EventManager.BroadcastL2UEvent("L2U_Friend_FriendListChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetBlackListRsp(Protocol protocol)
    {
        GetBlackListRsp rsp = protocol.GetBody() as GetBlackListRsp;
        if (rsp != null)
        {
            // Blacklist changes raise the same list-change event as friend changes.
            SetFriends(m_WrapBlacks, rsp.blackList);
            HasInitBlackData = true;
            EventManager.BroadcastL2UEvent("L2U_Friend_FriendListChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleFriendInfoChangeNtf(Protocol protocol)
    {
        FriendInfoChangeNtf ntf = protocol.GetBody() as FriendInfoChangeNtf;
        if (ntf == null || ntf.info == null)
            return;
        WrapFriendInfo wrap;
        // Blacklisted players are updated silently, and only friends raise the info-change event;
        // strangers are not updated at all.
        if (m_WrapBlacks.TryGetValue(ntf.info.id, out wrap))
        {
            wrap.friendInfo = ntf.info;
        }
        else if (m_WrapFriends.TryGetValue(ntf.info.id, out wrap))
        {
            wrap.friendInfo = ntf.info;
            EventManager.BroadcastL2UEvent<ulong>("L2U_Friend_FriendInfoChangeNtf", ntf.info.id, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleSearchFriendRsp(Protocol protocol)
    {
        SearchFriendRsp rsp = protocol.GetBody() as SearchFriendRsp;
        if (rsp != null)
        {
            // A null list is replaced by an empty one, so readers never see null after a response.
            m_SearchFriends = rsp.friends ?? new List<FriendInfo>();
            EventManager.BroadcastL2UEvent("L2U_Friend_SearchFriendRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleRecommendFriendRsp(Protocol protocol)
    {
        RecommendFriendRsp rsp = protocol.GetBody() as RecommendFriendRsp;
        if (rsp != null)
        {
            m_RecommendFriends = rsp.friends ?? new List<FriendInfo>();
            EventManager.BroadcastL2UEvent("L2U_Friend_RecommendFriendRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleApplyAddFriendFailRsp(Protocol protocol)
    {
        ApplyAddFriendFailRsp rsp = protocol.GetBody() as ApplyAddFriendFailRsp;
        if (rsp != null)
            CheckError(rsp.error);
    }

    private void OnHandleBeApplyAddFriendNtf(Protocol protocol)
    {
        BeApplyAddFriendNtf ntf = protocol.GetBody() as BeApplyAddFriendNtf;
        // Applications from blacklisted players are ignored.
        if (ntf == null || ntf.applyInfo == null || m_WrapBlacks.ContainsKey(ntf.applyInfo.id))
            return;
        BeApplyFriendModel model = new BeApplyFriendModel();
        model.FriendInfo = ntf.applyInfo;
        model.Call = ntf.call;
        CommonUI.Instance.BeApplyFriendTipsBox.Push(model);
    }

    private void OnHandleAnswerApplyFriendFailRsp(Protocol protocol)
    {
        AnswerApplyFriendFailRsp rsp = protocol.GetBody() as AnswerApplyFriendFailRsp;
        if (rsp != null)
            CheckError(rsp.error);
    }

    private void OnHandleRefuseApplyFriendNtf(Protocol protocol)
    {
        RefuseApplyFriendNtf ntf = protocol.GetBody() as RefuseApplyFriendNtf;
        if (ntf != null)
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Friend_RefuseApplyFriend", ntf.targetName));
    }

    private void OnHandleAddFriendNtf(Protocol protocol)
    {
        AddFriendNtf ntf = protocol.GetBody() as AddFriendNtf;
        if (ntf == null || ntf.info == null)
            return;
        // A new friend is moved out of the blacklist or strangers if held there.
        MoveTo(m_WrapFriends, ntf.info);
        EventManager.BroadcastL2UEvent<ulong>(Constants.L2U_EVENT_Friend_AddFriendNtf, ntf.info.id, MessengerMode.DONT_REQUIRE_LISTENER);
        EventManager.BroadcastL2UEvent("L2U_Friend_FriendListChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleRemoveFriendFailRsp(Protocol protocol)
    {
        RemoveFriendFailRsp rsp = protocol.GetBody() as RemoveFriendFailRsp;
        if (rsp != null)
            CheckError(rsp.error);
    }

    private void OnHandleRemoveFriendNtf(Protocol protocol)
    {
        RemoveFriendNtf ntf = protocol.GetBody() as RemoveFriendNtf;
        // Broadcasts only when the id actually was a friend.
        if (ntf != null && m_WrapFriends.Remove(ntf.playerId))
        {
            EventManager.BroadcastL2UEvent("L2U_Friend_FriendListChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleAddBlackRsp(Protocol protocol)
    {
        AddBlackRsp rsp = protocol.GetBody() as AddBlackRsp;
        if (rsp == null)
            return;
        // CheckError runs on every response, but the blacklist changes only on Success with info
        // present.
        CheckError(rsp.error);
        if (rsp.error == ErrorID.Success && rsp.info != null)
        {
            MoveTo(m_WrapBlacks, rsp.info);
            EventManager.BroadcastL2UEvent("L2U_Friend_FriendListChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleRemoveBlackRsp(Protocol protocol)
    {
        RemoveBlackRsp rsp = protocol.GetBody() as RemoveBlackRsp;
        if (rsp == null)
            return;
        // CheckError runs on every response, but an entry is removed only on Success when the id
        // was actually blacklisted.
        CheckError(rsp.error);
        if (rsp.error == ErrorID.Success && m_WrapBlacks.Remove(rsp.playerId))
        {
            EventManager.BroadcastL2UEvent("L2U_Friend_FriendListChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleChangeRemarkNameRsp(Protocol protocol)
    {
        ChangeRemarkNameRsp rsp = protocol.GetBody() as ChangeRemarkNameRsp;
        if (rsp == null)
            return;
        CheckError(rsp.error);
        WrapFriendInfo wrap;
        // Remark names are stored only for current friends.
        if (rsp.error == ErrorID.Success && m_WrapFriends.TryGetValue(rsp.playerId, out wrap))
        {
            wrap.friendInfo.remarksName = rsp.remarkName;
            EventManager.BroadcastL2UEvent<ulong>("L2U_Friend_FriendInfoChangeNtf", rsp.playerId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleNearbyRoleInfoRsp(Protocol protocol)
    {
        NearbyRoleInfoRsp rsp = protocol.GetBody() as NearbyRoleInfoRsp;
        if (rsp == null)
            return;
        if (rsp.listRole != null)
        {
            // Matches each nearby player to the response by user id; the first match wins, and
            // players absent from the response keep their previous profile.
            for (int i = 0; i < m_NearPlayers.Count; i++)
            {
                for (int j = 0; j < rsp.listRole.Count; j++)
                {
                    if (rsp.listRole[j].userid == m_NearPlayers[i].UserID)
                    {
                        m_NearPlayers[i].userInfo = rsp.listRole[j];
                        break;
                    }
                }
            }
        }
        // The event is sent even when the response carries no role list.
        EventManager.BroadcastL2UEvent("L2U_Friend_NearbyRoleInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
