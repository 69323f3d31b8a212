using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Roles in a waiting room: a member moves itself between dancer and audience; the host also makes anyone
    /// dancer, audience or the room's one judge, and hands the host on to a dancer or the judge; the host puts members out. A dancer takes a
    /// free open seat, the judge the judge's seat (0); one who stops dancing leaves its team.
    public class RoomStatusModule
    {
        private readonly RoomModule m_Rooms;

        public RoomStatusModule(Server server)
        {
            m_Rooms = RoomModule.Of(server);
            server.Register<PlayerChangeStatusReq>(OnChangeStatus);
            server.Register<PlayerKickPlayerInSceneReq>(OnKick);
        }

        /// The host puts any other member out of the waiting room.
        private void OnKick(ClientSession session, PlayerKickPlayerInSceneReq req)
        {
            RoomData room = m_Rooms.RoomOf(session);
            RoomMember kicked = room == null ? null : room.Find(req.kickedPlayerId);
            ErrorID error = room == null ? ErrorID.KickerIsNotInScene : kicked == null ? ErrorID.KickedIsNotInScene
                : room.Host.Session != session || kicked.Session == session || room.State != EDanceSceneState.Waiting ? ErrorID.CantKickInCurState : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerKickPlayerInSceneFailRsp { errorCode = error });
                return;
            }
            kicked.Session.Send(new PlayerIsKickedInSceneNtf { kickedPlayerId = kicked.RoleId });
            m_Rooms.Leave(kicked.Session, (int)ESceneLeaveType.KickRole);
        }

        private void OnChangeStatus(ClientSession session, PlayerChangeStatusReq req)
        {
            RoomData room = m_Rooms.RoomOf(session);
            RoomMember target = room == null ? null : room.Find(req.targetPlayerId);
            EDanceScenePlayerStatus status = (EDanceScenePlayerStatus)req.status;
            bool byHost = room != null && room.Host.Session == session;
            ErrorID error = room == null || room.State != EDanceSceneState.Waiting ? ErrorID.SceneIsNotValid
                : target == null ? ErrorID.PlayerIsNotInScene
                : status == EDanceScenePlayerStatus.Host ? (!byHost || target.Status == EDanceScenePlayerStatus.Audiance ? ErrorID.TransStatusFail : target == room.Host ? ErrorID.AlreadyHasStatus : ErrorID.Success)
                : status != EDanceScenePlayerStatus.Dancer && status != EDanceScenePlayerStatus.Audiance && status != EDanceScenePlayerStatus.Judge ? ErrorID.StatusIsNotValid
                : !byHost && (target.Session != session || status == EDanceScenePlayerStatus.Judge) || target == room.Host && status == EDanceScenePlayerStatus.Audiance ? ErrorID.TransStatusFail
                : target.Status == status ? ErrorID.AlreadyHasStatus
                : status == EDanceScenePlayerStatus.Dancer && room.FreeSeat() < 0 ? ErrorID.SceneIsFullOfStatus
                : status == EDanceScenePlayerStatus.Judge && room.Members.Exists(m => m.Status == EDanceScenePlayerStatus.Judge) ? ErrorID.OverMaxStatusCount : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerChangeStatusFailRsp { error = error, req = req });
                return;
            }
            if (status == EDanceScenePlayerStatus.Host)
            {
                RoomMember host = room.Host;
                room.Members.Remove(target);
                room.Members.Insert(0, target);
                Notify(room, host);
                Notify(room, target);
                return;
            }
            target.Position = status == EDanceScenePlayerStatus.Dancer ? room.FreeSeat() : 0;
            if (target.Status == EDanceScenePlayerStatus.Dancer && target.Team != TeamId.None)
            {
                target.Team = TeamId.None;
                m_Rooms.SendTeams(room);
            }
            target.Status = status;
            Notify(room, target);
        }

        public static void Notify(RoomData room, RoomMember member)
        {
            room.SendAll(new PlayerChangeStatusNtf { playerId = member.RoleId, status = (int)member.Status, position = member.Position, bHost = member == room.Host });
        }
    }
}
