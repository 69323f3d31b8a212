using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Friends: lists with remark names, what each calls the other and where a friend is (the dance room and its
    /// state), search by name, recommend online strangers, apply and answer, remark names, the black list and
    /// nearby roles. Pending applications, remarks and calls are kept here.
    public class FriendModule
    {
        public const int RemarkMaxLength = 12;
        public const int RecommendCount = 6;
        private readonly Server m_Server;
        private readonly Dictionary<ulong, HashSet<ulong>> m_Applies = new Dictionary<ulong, HashSet<ulong>>();
        private readonly Dictionary<ulong, Dictionary<ulong, string>> m_Remarks = new Dictionary<ulong, Dictionary<ulong, string>>();
        private readonly Dictionary<ulong, Dictionary<ulong, int>> m_Calls = new Dictionary<ulong, Dictionary<ulong, int>>();

        public FriendModule(Server server)
        {
            m_Server = server;
            server.Register<GetFriendListReq>((session, req) => session.Send(new GetFriendListRsp { friendList = Infos(session.Role, session.Role.Friends) }));
            server.Register<GetBlackListReq>((session, req) => session.Send(new GetBlackListRsp { blackList = Infos(session.Role, session.Role.BlackList) }));
            server.Register<SearchFriendReq>(OnSearch);
            server.Register<RecommendFriendReq>(OnRecommend);
            server.Register<ApplyAddFriendReq>(OnApply);
            server.Register<AnswerApplyFriendReq>(OnAnswer);
            server.Register<ChangeRemarkNameReq>(OnChangeRemark);
            server.Register<AddBlackReq>(OnAddBlack);
            server.Register<RemoveBlackReq>(OnRemoveBlack);
            server.Register<GetPlayerOpPanelAttrReq>(OnOpPanelAttr);
            server.Register<NearbyRoleInfoReq>(OnNearby);
        }

        public FriendInfo Info(RoleData viewer, RoleData role)
        {
            Dictionary<ulong, string> remarks;
            string remark = null;
            if (viewer != null && m_Remarks.TryGetValue(viewer.RoleId, out remarks))
            {
                remarks.TryGetValue(role.RoleId, out remark);
            }
            Dictionary<ulong, int> calls;
            int call = 0;
            if (viewer != null && m_Calls.TryGetValue(viewer.RoleId, out calls))
            {
                calls.TryGetValue(role.RoleId, out call);
            }
            RoomData room = RoomModule.Of(m_Server).Rooms.Find(r => r.Find(role.RoleId) != null);
            return new FriendInfo { id = role.RoleId, puid = role.Account, name = role.Name, remarksName = remark, sex = role.Sex, level = role.Level, headIcon = role.HeadIcon, isOnline = role.Online,
                isInSameDanceGroup = viewer != null && role.DanceGroupId != 0 && role.DanceGroupId == viewer.DanceGroupId, call = call,
                position = room == null ? new FriendPositionInfo() : new FriendPositionInfo { sceneIndex = room.Index, inSceneState = (int)room.State } };
        }

        private List<FriendInfo> Infos(RoleData viewer, IEnumerable<ulong> ids)
        {
            List<FriendInfo> list = new List<FriendInfo>();
            foreach (ulong id in ids)
            {
                RoleData role;
                if (m_Server.Data.Roles.TryGetValue(id, out role))
                {
                    list.Add(Info(viewer, role));
                }
            }
            return list;
        }

        private void OnSearch(ClientSession session, SearchFriendReq req)
        {
            List<ulong> found = new List<ulong>();
            foreach (RoleData role in m_Server.Data.Roles.Values)
            {
                string key = req.condition == ESearchFriendCondition.MoMoId ? role.Account : role.Name;
                if (role != session.Role && !string.IsNullOrEmpty(req.value) && key != null && key.Contains(req.value))
                {
                    found.Add(role.RoleId);
                }
            }
            session.Send(new SearchFriendRsp { friends = Infos(session.Role, found) });
        }

        private void OnRecommend(ClientSession session, RecommendFriendReq req)
        {
            RoleData me = session.Role;
            List<ulong> found = new List<ulong>();
            foreach (RoleData role in m_Server.Data.Roles.Values)
            {
                if (found.Count < RecommendCount && role.Online && role != me && !me.Friends.Contains(role.RoleId) && !me.BlackList.Contains(role.RoleId))
                {
                    found.Add(role.RoleId);
                }
            }
            session.Send(new RecommendFriendRsp { friends = Infos(me, found) });
        }

        private void OnApply(ClientSession session, ApplyAddFriendReq req)
        {
            RoleData me = session.Role;
            RoleData target;
            ErrorID error = ErrorID.Success;
            if (!m_Server.Data.Roles.TryGetValue(req.targetPlayerId, out target))
            {
                error = ErrorID.Social_FriendNotFound;
            }
            else if (target == me)
            {
                error = ErrorID.Social_CannotAddSelfToFriend;
            }
            else if (me.Friends.Contains(target.RoleId))
            {
                error = ErrorID.Social_AlreadyBeenFriend;
            }
            else if (me.BlackList.Contains(target.RoleId) || target.BlackList.Contains(me.RoleId))
            {
                error = ErrorID.Social_IsBlack;
            }
            if (error != ErrorID.Success)
            {
                session.Send(new ApplyAddFriendFailRsp { error = error });
                return;
            }
            HashSet<ulong> applies;
            if (!m_Applies.TryGetValue(target.RoleId, out applies))
            {
                m_Applies[target.RoleId] = applies = new HashSet<ulong>();
            }
            applies.Add(me.RoleId);
            Dictionary<ulong, int> calls;
            if (!m_Calls.TryGetValue(me.RoleId, out calls))
            {
                m_Calls[me.RoleId] = calls = new Dictionary<ulong, int>();
            }
            calls[target.RoleId] = req.call;
            m_Server.SessionOf(target.RoleId)?.Send(new BeApplyAddFriendNtf { applyInfo = Info(target, me), call = req.call });
        }

        private void OnAnswer(ClientSession session, AnswerApplyFriendReq req)
        {
            RoleData me = session.Role;
            HashSet<ulong> applies;
            RoleData applicant;
            if (!m_Applies.TryGetValue(me.RoleId, out applies) || !applies.Remove(req.applyPlayerId) || !m_Server.Data.Roles.TryGetValue(req.applyPlayerId, out applicant))
            {
                session.Send(new AnswerApplyFriendFailRsp { error = ErrorID.Social_ApplyIsExpired });
                return;
            }
            if (!req.agree)
            {
                m_Server.SessionOf(applicant.RoleId)?.Send(new RefuseApplyFriendNtf { targetName = me.Name });
                return;
            }
            if (me.Friends.Contains(applicant.RoleId))
            {
                session.Send(new AnswerApplyFriendFailRsp { error = ErrorID.Social_AlreadyBeenFriend });
                return;
            }
            me.BlackList.Remove(applicant.RoleId);
            me.Friends.Add(applicant.RoleId);
            applicant.Friends.Add(me.RoleId);
            session.Send(new AddFriendNtf { info = Info(me, applicant) });
            m_Server.SessionOf(applicant.RoleId)?.Send(new AddFriendNtf { info = Info(applicant, me) });
            ActivityModule.Progressed(session);
            ActivityModule.Progressed(m_Server.SessionOf(applicant.RoleId));
        }

        private void OnChangeRemark(ClientSession session, ChangeRemarkNameReq req)
        {
            RoleData me = session.Role;
            ChangeRemarkNameRsp rsp = new ChangeRemarkNameRsp { playerId = req.playerId, remarkName = req.remarkName, error = ErrorID.Success };
            if (!me.Friends.Contains(req.playerId))
            {
                rsp.error = ErrorID.Social_FriendNotFound;
            }
            else if (req.remarkName != null && req.remarkName.Length > RemarkMaxLength)
            {
                rsp.error = ErrorID.Social_RemarkTooLong;
            }
            else
            {
                Dictionary<ulong, string> remarks;
                if (!m_Remarks.TryGetValue(me.RoleId, out remarks))
                {
                    m_Remarks[me.RoleId] = remarks = new Dictionary<ulong, string>();
                }
                remarks[req.playerId] = req.remarkName;
            }
            session.Send(rsp);
        }

        private void OnAddBlack(ClientSession session, AddBlackReq req)
        {
            RoleData me = session.Role;
            RoleData target;
            AddBlackRsp rsp = new AddBlackRsp { error = ErrorID.Success };
            if (!m_Server.Data.Roles.TryGetValue(req.targetPlayerId, out target) || target == me)
            {
                rsp.error = ErrorID.Social_FriendNotFound;
            }
            else
            {
                me.Friends.Remove(target.RoleId);
                target.Friends.Remove(me.RoleId);
                if (!me.BlackList.Contains(target.RoleId))
                {
                    me.BlackList.Add(target.RoleId);
                }
                rsp.info = Info(me, target);
                m_Server.SessionOf(target.RoleId)?.Send(new RemoveFriendNtf { playerId = me.RoleId });
            }
            session.Send(rsp);
        }

        private void OnRemoveBlack(ClientSession session, RemoveBlackReq req)
        {
            bool removed = session.Role.BlackList.Remove(req.targetPlayerId);
            session.Send(new RemoveBlackRsp { playerId = req.targetPlayerId, error = removed ? ErrorID.Success : ErrorID.Social_BlackNotFound });
        }

        private void OnOpPanelAttr(ClientSession session, GetPlayerOpPanelAttrReq req)
        {
            RoleData role;
            GetPlayerOpPanelAttrRsp rsp = new GetPlayerOpPanelAttrRsp { errorCode = ErrorID.Success, guildName = string.Empty };
            if (m_Server.Data.Roles.TryGetValue(req.playerId, out role))
            {
                DanceGroupData group = DanceGroupModule.Instance.Find(role.DanceGroupId);
                rsp.info = ChatModule.BaseInfo(role);
                rsp.guildName = group != null ? group.Info.name : string.Empty;
            }
            else
            {
                rsp.errorCode = ErrorID.Error_Cannot_Find_Role;
            }
            session.Send(rsp);
        }

        private void OnNearby(ClientSession session, NearbyRoleInfoReq req)
        {
            NearbyRoleInfoRsp rsp = new NearbyRoleInfoRsp { listRole = new List<NearbyRoleInfo>() };
            foreach (RoleData role in m_Server.Data.Roles.Values)
            {
                if (role != session.Role && req.listUser.Contains(role.Account))
                {
                    rsp.listRole.Add(new NearbyRoleInfo { userid = role.Account, roleid = role.RoleId, name = role.Name, level = role.Level, sex = (int)role.Sex, headicon = role.HeadIcon });
                }
            }
            session.Send(rsp);
        }
    }
}
