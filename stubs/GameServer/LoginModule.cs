using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Accounts: login (an unknown account is created and told with CreateAccountRsp, the client then logs in
    /// again), registering, the heartbeat and the end of a session.
    public class LoginModule
    {
        private readonly Server m_Server;

        public LoginModule(Server server)
        {
            m_Server = server;
            server.Register<UserLoginReq>(OnUserLogin);
            server.Register<CreateAccountReq>(OnCreateAccount);
            server.Register<GateClientHeartNtf>((session, ntf) => { });
            server.SessionClosed += OnSessionClosed;
        }

        private void OnUserLogin(ClientSession session, UserLoginReq req)
        {
            ServerData data = m_Server.Data;
            UserLoginRsp rsp = new UserLoginRsp();
            AccountData account;
            if (string.IsNullOrEmpty(req.account))
            {
                rsp.errorCode = (ushort)ErrorID.NameLengthIsInvalid;
            }
            else if (string.IsNullOrEmpty(req.password))
            {
                rsp.errorCode = (ushort)ErrorID.PwdLengthIsInvalid;
            }
            else if (!data.Accounts.TryGetValue(req.account, out account))
            {
                CreateAccountReq create = new CreateAccountReq { account = req.account, password = req.password, platformType = req.platformType };
                OnCreateAccount(session, create);
                return;
            }
            else if (account.Password != req.password)
            {
                rsp.errorCode = (ushort)ErrorID.Error_Password_Check_Failed;
            }
            else
            {
                session.Account = account;
                rsp.errorCode = (ushort)ErrorID.Success;
                rsp.roleID = account.RoleId;
                rsp.zoneID = data.ZoneId;
                rsp.serverTime = DateTime.Now;
                rsp.openSkinColour = 1;
                rsp.pictureServerHostUrl = data.PictureServerHostUrl;
            }
            session.Send(rsp);
        }

        private void OnCreateAccount(ClientSession session, CreateAccountReq req)
        {
            CreateAccountRsp rsp = new CreateAccountRsp { req = req };
            if (string.IsNullOrEmpty(req.account))
            {
                rsp.errorCode = (ushort)ErrorID.NameLengthIsInvalid;
            }
            else if (string.IsNullOrEmpty(req.password))
            {
                rsp.errorCode = (ushort)ErrorID.PwdLengthIsInvalid;
            }
            else if (m_Server.Data.Accounts.ContainsKey(req.account))
            {
                rsp.errorCode = (ushort)ErrorID.Error_Create_Duplicated_Account;
            }
            else
            {
                m_Server.Data.Accounts.Add(req.account, new AccountData { Name = req.account, Password = req.password, PlatformType = req.platformType });
                rsp.errorCode = (ushort)ErrorID.Success;
            }
            session.Send(rsp);
        }

        private void OnSessionClosed(ClientSession session)
        {
            if (session.Role != null && !m_Server.Sessions().Exists(s => s.Role == session.Role))
            {
                session.Role.Online = false;
                m_Server.Log("role " + session.Role.Name + " logged out");
            }
        }
    }
}
