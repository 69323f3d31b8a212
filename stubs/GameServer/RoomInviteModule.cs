using System;
using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// Invitations from a waiting room: the pages of roles to invite (online friends, dance group members, or any
    /// online role not in a room), and the invitation handed to the invitee, who must be online and in no room.
    public class RoomInviteModule
    {
        public const int PageSize = 4;
        private readonly Server m_Server;
        private readonly RoomModule m_Rooms;

        public RoomInviteModule(Server server)
        {
            m_Server = server;
            m_Rooms = RoomModule.Of(server);
            server.Register<GetInviteeListOfFriendsReq>((s, r) =>
            {
                GetInviteeListOfFriendsRsp rsp = new GetInviteeListOfFriendsRsp { req = r };
                rsp.totalPageCount = Page(Online(s, o => s.Role.Friends.Contains(o.Role.RoleId)), r.pageIndex, rsp.listInvitee);
                s.Send(rsp);
            });
            server.Register<GetInviteeListOfDGMembersReq>((s, r) =>
            {
                GetInviteeListOfDGMembersRsp rsp = new GetInviteeListOfDGMembersRsp { req = r };
                rsp.totalPageCount = Page(Online(s, o => s.Role.DanceGroupId != 0 && o.Role.DanceGroupId == s.Role.DanceGroupId), r.pageIndex, rsp.listInvitee);
                s.Send(rsp);
            });
            server.Register<GetInviteeListOfRandomReq>((s, r) =>
            {
                GetInviteeListOfRandomRsp rsp = new GetInviteeListOfRandomRsp { req = r };
                rsp.totalPageCount = Page(Online(s, o => m_Rooms.RoomOf(o) == null), r.pageIndex, rsp.listInvitee);
                s.Send(rsp);
            });
            server.Register<PlayerInvitePlayerJoinSceneReq>(OnInvite);
        }

        private List<ClientSession> Online(ClientSession self, Predicate<ClientSession> match)
        {
            return m_Server.Sessions().FindAll(o => o != self && o.Role != null && o.Role.Online && match(o));
        }

        /// Fills the page (from 1) with the roles and where they are; returns the number of pages.
        private int Page(List<ClientSession> roles, int page, List<PlayerBaseInfo> list)
        {
            for (int i = (page - 1) * PageSize; i >= 0 && i < Math.Min(roles.Count, page * PageSize); i++)
            {
                RoomData room = m_Rooms.RoomOf(roles[i]);
                PlayerBaseInfo info = ChatModule.BaseInfo(roles[i].Role);
                info.position = new FriendPositionInfo { sceneIndex = room == null ? 0 : room.Index, inSceneState = room == null ? 0 : (int)room.State };
                list.Add(info);
            }
            return (roles.Count + PageSize - 1) / PageSize;
        }

        private void OnInvite(ClientSession session, PlayerInvitePlayerJoinSceneReq req)
        {
            RoomData room = m_Rooms.RoomOf(session);
            ClientSession invitee = m_Server.SessionOf(req.inviteePlayerId);
            if (room == null || room.State != EDanceSceneState.Waiting || invitee == null || !invitee.Role.Online || m_Rooms.RoomOf(invitee) != null)
            {
                session.Send(new PlayerInvitePlayerJoinSceneFailRsp());
                return;
            }
            invitee.Send(new PlayerInvitePlayerJoinSceneReqNtf { inviterInfo = ChatModule.BaseInfo(session.Role), targetSceneId = room.Index, targetSceneName = room.Name, targetSceneIndex = room.Index, targetSceneType = (int)ESceneTypeDef.DanceScene, targetSceneMode = room.Info.mode });
        }
    }
}
