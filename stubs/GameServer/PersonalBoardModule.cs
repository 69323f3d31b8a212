using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The personal board: another role's attributes, changing one's own name, birthday and location or
    /// signature, and giving popularity. Signatures and popularity are kept here.
    public class PersonalBoardModule
    {
        public const int SignMaxLength = 50;
        private readonly Server m_Server;
        private readonly Dictionary<ulong, string> m_Signs = new Dictionary<ulong, string>();
        private readonly Dictionary<ulong, int> m_Popularity = new Dictionary<ulong, int>();

        public PersonalBoardModule(Server server)
        {
            m_Server = server;
            server.Register<GetPlayerAttrReq>(OnGetAttr);
            server.Register<PlayerChangeAttrReq>(OnChangeAttr);
            server.Register<PlayerAddPopularityForSomeoneReq>(OnAddPopularity);
        }

        private void OnGetAttr(ClientSession session, GetPlayerAttrReq req)
        {
            RoleData role;
            GetPlayerAttrRsp rsp = new GetPlayerAttrRsp { req = req, ntf = new PlayerAttrClientNtf() };
            if (!m_Server.Data.Roles.TryGetValue(req.playerId, out role))
            {
                rsp.errorCode = ErrorID.Error_Cannot_Find_Role;
            }
            else
            {
                rsp.errorCode = ErrorID.Success;
                Dictionary<string, object> attrs = role.Attrs(m_Server.Data);
                string sign;
                int popularity;
                attrs["Sign"] = m_Signs.TryGetValue(role.RoleId, out sign) ? sign : string.Empty;
                attrs["Popularity"] = m_Popularity.TryGetValue(role.RoleId, out popularity) ? popularity : 0;
                rsp.ntf.Merge(attrs);
            }
            session.Send(rsp);
        }

        private void OnChangeAttr(ClientSession session, PlayerChangeAttrReq req)
        {
            RoleData role = session.Role;
            PlayerChangeAttrRsp rsp = new PlayerChangeAttrRsp { req = req };
            foreach (KeyValuePair<string, string> kv in req.dictAttrs)
            {
                int location;
                switch (kv.Key)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(kv.Value) || kv.Value.Length > m_Server.Data.RoleNameMaxLength)
                            rsp.dictErrors[kv.Key] = ErrorID.NameLengthIsInvalid;
                        else if (m_Server.Data.FindRoleByName(kv.Value) != null)
                            rsp.dictErrors[kv.Key] = ErrorID.Error_Create_Duplicated_Role;
                        else
                            role.Name = kv.Value;
                        break;
                    case "Birthday":
                        role.Birthday = kv.Value;
                        break;
                    case "Location":
                        if (int.TryParse(kv.Value, out location))
                            role.Location = location;
                        else
                            rsp.dictErrors[kv.Key] = ErrorID.Error_Internal;
                        break;
                    case "Sign":
                        if (kv.Value != null && kv.Value.Length > SignMaxLength)
                            rsp.dictErrors[kv.Key] = ErrorID.Error_Internal;
                        else
                            m_Signs[role.RoleId] = kv.Value;
                        break;
                    default:
                        rsp.dictErrors[kv.Key] = ErrorID.Error_Internal;
                        break;
                }
            }
            session.Send(rsp);
        }

        private void OnAddPopularity(ClientSession session, PlayerAddPopularityForSomeoneReq req)
        {
            PlayerAddPopularityForSomeoneRsp rsp = new PlayerAddPopularityForSomeoneRsp { targetPlayerId = req.targetPlayerId, errorCode = ErrorID.Success };
            int popularity;
            if (!m_Server.Data.Roles.ContainsKey(req.targetPlayerId) || req.targetPlayerId == session.Role.RoleId || req.itemCount <= 0)
            {
                rsp.errorCode = ErrorID.Error_Internal;
            }
            else
            {
                m_Popularity.TryGetValue(req.targetPlayerId, out popularity);
                m_Popularity[req.targetPlayerId] = popularity + req.itemCount;
                rsp.popularityValue = (uint)(popularity + req.itemCount);
            }
            session.Send(rsp);
        }
    }
}
