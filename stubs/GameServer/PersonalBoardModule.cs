using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The personal board: another role's attributes, changing one's own name (spends the rename item), birthday
    /// and location (spend the change-attribute item) or signature, and giving popularity (spends the popularity
    /// items given). Signatures and popularity are kept here.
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
            ItemSetting items = m_Server.Data.SystemSetting.itemSetting;
            int cardId = req.dictAttrs.ContainsKey("Name") ? items.renameItemId : req.dictAttrs.ContainsKey("Birthday") || req.dictAttrs.ContainsKey("Location") ? items.changeAttrItemId : 0;
            GridItem card = cardId == 0 ? null : ItemModule.Find(role, cardId);
            if (cardId != 0 && (card == null || card.Count < 1))
            {
                foreach (string key in req.dictAttrs.Keys)
                    rsp.dictErrors[key] = ErrorID.ItemNotEnough;
                session.Send(rsp);
                return;
            }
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
            if (cardId != 0 && rsp.dictErrors.Count == 0)
            {
                ItemModule.Take(session, cardId, 1);
            }
            session.Send(rsp);
        }

        private void OnAddPopularity(ClientSession session, PlayerAddPopularityForSomeoneReq req)
        {
            PlayerAddPopularityForSomeoneRsp rsp = new PlayerAddPopularityForSomeoneRsp { targetPlayerId = req.targetPlayerId, errorCode = ErrorID.Success };
            int popularity;
            if (!m_Server.Data.Roles.ContainsKey(req.targetPlayerId) || req.targetPlayerId == session.Role.RoleId || req.itemCount <= 0 || req.itemId != m_Server.Data.SystemSetting.itemSetting.popularityItemId)
            {
                rsp.errorCode = ErrorID.Error_Internal;
            }
            else if (!ItemModule.Take(session, req.itemId, req.itemCount))
            {
                rsp.errorCode = ErrorID.ItemNotEnough;
            }
            else
            {
                m_Popularity.TryGetValue(req.targetPlayerId, out popularity);
                m_Popularity[req.targetPlayerId] = popularity + req.itemCount;
                rsp.popularityValue = (uint)(popularity + req.itemCount);
                RankModule.Add(RANK_TYPE.POPULARITY, req.targetPlayerId, req.itemCount);
            }
            session.Send(rsp);
        }
    }
}
