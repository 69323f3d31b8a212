using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Roles: creating one, selecting it (the role login notification with its settings, buffs and attributes),
    /// changing one of its settings, and another's base info.
    public class RoleModule
    {
        private readonly Server m_Server;

        public RoleModule(Server server)
        {
            m_Server = server;
            server.Register<CreateRoleReq>(OnCreateRole);
            server.Register<SelectRoleReq>(OnSelectRole);
            server.Register<PlayerSettingReq>(OnPlayerSetting);
            server.Register<GetPlayerBaseInfoReq>(OnGetBaseInfo);
        }

        /// A role's base info, by its id or, for a platform friend, by its account (puid).
        private void OnGetBaseInfo(ClientSession session, GetPlayerBaseInfoReq req)
        {
            RoleData role;
            if (!m_Server.Data.Roles.TryGetValue(req.playerId, out role))
            {
                role = m_Server.Data.Roles.Values.FirstOrDefault(r => !string.IsNullOrEmpty(req.puid) && r.Account == req.puid);
            }
            session.Send(new GetPlayerBaseInfoRsp { errorCode = role == null ? ErrorID.Error_Cannot_Find_Role : ErrorID.Success, info = role == null ? null : ChatModule.BaseInfo(role) });
        }

        private void OnCreateRole(ClientSession session, CreateRoleReq req)
        {
            ServerData data = m_Server.Data;
            CreateRoleRsp rsp = new CreateRoleRsp();
            if (session.Account == null)
            {
                rsp.errorCode = ErrorID.Error_Cannot_Find_Account;
            }
            else if (string.IsNullOrEmpty(req.roleName) || req.roleName.Length > data.RoleNameMaxLength)
            {
                rsp.errorCode = ErrorID.NameLengthIsInvalid;
            }
            else if (session.Account.RoleId != 0)
            {
                rsp.errorCode = ErrorID.Error_Created_Max_Role_Count;
            }
            else if (data.FindRoleByName(req.roleName) != null)
            {
                rsp.errorCode = ErrorID.Error_Create_Duplicated_Role;
            }
            else
            {
                RoleData role = new RoleData
                {
                    RoleId = data.NewRoleId(),
                    Account = session.Account.Name,
                    Name = req.roleName,
                    Sex = req.sex,
                    Birthday = req.birthday,
                    Location = req.location,
                    HeadIcon = req.headIcon,
                    PuName = req.puName,
                    SkinColour = req.skinColour,
                    CreateTime = DateTime.Now,
                };
                foreach (EPlayerSettingType type in Enum.GetValues(typeof(EPlayerSettingType)))
                {
                    if (type != EPlayerSettingType.None)
                    {
                        role.Settings[(byte)type] = 1;
                    }
                }
                data.Roles.Add(role.RoleId, role);
                session.Account.RoleId = role.RoleId;
                rsp.errorCode = ErrorID.Success;
                rsp.roleInfo = new RoleInfo4ClientChosen { roleID = role.RoleId, roleName = role.Name };
            }
            session.Send(rsp);
        }

        private void OnSelectRole(ClientSession session, SelectRoleReq req)
        {
            RoleData role;
            if (session.Account == null || !m_Server.Data.Roles.TryGetValue(req.roleID, out role) || role.Account != session.Account.Name)
            {
                session.Send(new SelectRoleRsp { errorCode = (ushort)ErrorID.Error_Cannot_Find_Role });
                return;
            }
            if (session.Role != null)
            {
                session.Send(new SelectRoleRsp { errorCode = (ushort)ErrorID.Error_Already_Selected_Role });
                return;
            }
            session.Role = role;
            role.LineId = m_Server.Data.LeastBusyLine().Id;
            role.Online = true;
            session.Send(new SelectRoleRsp { errorCode = (ushort)ErrorID.Success });

            RoleLoginNtf ntf = new RoleLoginNtf { errorCode = (ushort)ErrorID.Success, roleId = role.RoleId };
            ntf.infos[EPlayerInfoType.SystemSetting] = m_Server.Data.SystemSetting;
            ntf.infos[EPlayerInfoType.Buff] = new PlayerBuffNtf { m_dictBuffs = new Dictionary<int, BuffData>(role.Buffs) };
            ntf.infos[EPlayerInfoType.Attr] = role.AttrNtf(m_Server.Data);
            session.Send(ntf);
            session.Send(new PlayerSettingNtf { settingMap = new Dictionary<byte, byte>(role.Settings) });
            QuestModule.Refresh(session);
            GuildBattleModule.Instance.LoggedIn(session);
        }

        private void OnPlayerSetting(ClientSession session, PlayerSettingReq req)
        {
            PlayerSettingRsp rsp = new PlayerSettingRsp { req = req };
            if (session.Role == null)
            {
                rsp.errorCode = ErrorID.PlayerIsNotOnline;
            }
            else if (req.settingType <= EPlayerSettingType.None || !Enum.IsDefined(typeof(EPlayerSettingType), req.settingType))
            {
                rsp.errorCode = ErrorID.Error_Internal;
            }
            else
            {
                session.Role.Settings[(byte)req.settingType] = req.isOpen;
                rsp.errorCode = ErrorID.Success;
            }
            session.Send(rsp);
        }
    }
}
