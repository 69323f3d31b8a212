using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The couple date: a lover invites the other, who accepts; then each picks the clothes of the date.
    /// Keeps each role's date status, the invitation's words and the picked clothes, and tells both of a change, and
    /// a role that logs in of its date (its times too).
    public class CoupleDateModule
    {
        private readonly Server m_Server;
        private readonly Dictionary<ulong, CoupleDateActivityStatusNtf> m_Status = new Dictionary<ulong, CoupleDateActivityStatusNtf>();

        public CoupleDateModule(Server server)
        {
            m_Server = server;
            server.Register<PlayerInviteDateReq>(OnInvite);
            server.Register<PlayerAcceptInvitationReq>(OnAccept);
            server.Register<PlayerSelectClothes2DateReq>(OnSelectClothes);
            Action<ClientSession, ProtoBody> select = server.HandlerOf<SelectRoleReq>();
            server.Register<SelectRoleReq>((session, req) => { select(session, req); if (session.Role != null) session.Send(Status(session.Role.RoleId)); });
        }

        private CoupleDateActivityStatusNtf Status(ulong roleId)
        {
            CoupleDateActivityStatusNtf status;
            if (!m_Status.TryGetValue(roleId, out status))
            {
                status = new CoupleDateActivityStatusNtf { beginTime = DateTime.Today, endTime = DateTime.Today.AddDays(1), word = string.Empty };
                m_Status.Add(roleId, status);
            }
            return status;
        }

        private ulong Lover(RoleData role)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(role.RoleId);
            return couple != null ? couple.LoverOf(role.RoleId) : 0;
        }

        private void SetStatus(ulong roleId, EDateStatus status, string word)
        {
            Status(roleId).status = status;
            Status(roleId).word = word;
            m_Server.SendTo(roleId, Status(roleId));
        }

        private void OnInvite(ClientSession session, PlayerInviteDateReq req)
        {
            ulong lover = Lover(session.Role);
            ErrorID code = ErrorID.Success;
            if (lover == 0 || lover != req.loverId)
                code = ErrorID.CoupleDatePlayerIsSingle;
            else if (Status(session.Role.RoleId).status != EDateStatus.DateStatusInit)
                code = ErrorID.CoupleDateMyStatusError;
            else if (Status(lover).status != EDateStatus.DateStatusInit)
                code = ErrorID.CoupleDateLoverStatusError;
            else if (req.word != null && req.word.Length > 60)
                code = ErrorID.CoupleDateWordTooLong;
            session.Send(new PlayerInviteDateRsp { code = code });
            if (code == ErrorID.Success)
            {
                SetStatus(session.Role.RoleId, EDateStatus.DateStatusInvited, req.word);
                SetStatus(lover, EDateStatus.DateStatusBeInvited, req.word);
            }
        }

        private void OnAccept(ClientSession session, PlayerAcceptInvitationReq req)
        {
            ulong lover = Lover(session.Role);
            ErrorID code = ErrorID.Success;
            if (lover == 0)
                code = ErrorID.CoupleDatePlayerIsSingle;
            else if (Status(session.Role.RoleId).status != EDateStatus.DateStatusBeInvited)
                code = ErrorID.CoupleDateMyStatusError;
            else if (Status(lover).status != EDateStatus.DateStatusInvited)
                code = ErrorID.CoupleDateLoverStatusError;
            session.Send(new PlayerAcceptInvitationRsp { code = code });
            if (code == ErrorID.Success)
            {
                SetStatus(session.Role.RoleId, EDateStatus.DateStatusAccepted, Status(session.Role.RoleId).word);
                SetStatus(lover, EDateStatus.DateStatusAccepted, Status(lover).word);
            }
        }

        private void OnSelectClothes(ClientSession session, PlayerSelectClothes2DateReq req)
        {
            CoupleDateActivityStatusNtf status = Status(session.Role.RoleId);
            ErrorID code = status.status == EDateStatus.DateStatusAccepted ? ErrorID.Success : ErrorID.CoupleDateMyStatusError;
            session.Send(new PlayerSelectClothes2DateRsp { code = code, id = req.id });
            if (code == ErrorID.Success)
            {
                status.selectClothesId = req.id;
                SetStatus(session.Role.RoleId, EDateStatus.DateStatusDressUp, status.word);
            }
        }
    }
}
