using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Rank lists computed from the roles the server keeps: the experience list orders them by level and
    /// experience (the stand-in keeps no weekly history, so every period gives the same list); other lists are empty.
    /// The attributes of the roles picked in a list are sent for their models.
    public class RankModule
    {
        public const int MaxCount = 50;
        private readonly Server m_Server;

        public RankModule(Server server)
        {
            m_Server = server;
            server.Register<GetRankListReq>(OnGetRankList);
            server.Register<GetMultiPlayerAttrReq>(OnGetMultiAttr);
        }

        private void OnGetMultiAttr(ClientSession session, GetMultiPlayerAttrReq req)
        {
            GetMultiPlayerAttrRsp rsp = new GetMultiPlayerAttrRsp { req = req, errorCode = ErrorID.Success };
            foreach (ulong id in req.listPlayerId)
            {
                RoleData role;
                if (!m_Server.Data.Roles.TryGetValue(id, out role))
                {
                    rsp.errorCode = ErrorID.Error_Cannot_Find_Role;
                    continue;
                }
                rsp.dictPlayerAttr[id] = role.AttrNtf(m_Server.Data);
            }
            session.Send(rsp);
        }

        private void OnGetRankList(ClientSession session, GetRankListReq req)
        {
            GetRankListRsp rsp = new GetRankListRsp { req = req, errorCode = ErrorID.Success };
            if ((RANK_TYPE)req.type == RANK_TYPE.EXP)
            {
                List<RoleData> roles = new List<RoleData>(m_Server.Data.Roles.Values);
                roles.Sort((a, b) => a.Level != b.Level ? b.Level.CompareTo(a.Level) : b.Exp.CompareTo(a.Exp));
                for (int i = 0; i < roles.Count && i < MaxCount; i++)
                {
                    RoleData role = roles[i];
                    rsp.list.Add(new Elem { id = role.RoleId, name = role.Name, sex = (int)role.Sex, level = role.Level, icon = role.HeadIcon ?? string.Empty, time = role.CreateTime, value = role.Exp });
                }
                rsp.value = session.Role.Exp;
            }
            session.Send(rsp);
        }
    }
}
