using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Accounts: login (an unknown account is created and told with CreateAccountRsp, the client then logs in
    /// again), a guest's login (a new guest account each time, logged in at once), registering, the heartbeat and
    /// the end of a session.
    public class LoginModule
    {
        private readonly Server m_Server;

        public LoginModule(Server server)
        {
            m_Server = server;
            server.Register<UserLoginReq>(OnUserLogin);
            server.Register<CreateAccountReq>(OnCreateAccount);
            server.Register<GuestLoginReq>(OnGuestLogin);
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
                LoggedIn(session, account, rsp);
            }
            session.Send(rsp);
        }

        private void LoggedIn(ClientSession session, AccountData account, UserLoginRsp rsp)
        {
            session.Account = account;
            rsp.errorCode = (ushort)ErrorID.Success;
            rsp.roleID = account.RoleId;
            rsp.zoneID = m_Server.Data.ZoneId;
            rsp.serverTime = DateTime.Now;
            rsp.openSkinColour = 1;
            rsp.pictureServerHostUrl = m_Server.Data.PictureServerHostUrl;
        }

        private void OnGuestLogin(ClientSession session, GuestLoginReq req)
        {
            ServerData data = m_Server.Data;
            int number = data.Accounts.Count + 1;
            while (data.Accounts.ContainsKey("guest" + number))
            {
                number++;
            }
            AccountData account = new AccountData { Name = "guest" + number, Password = Guid.NewGuid().ToString("N") };
            data.Accounts.Add(account.Name, account);
            UserLoginRsp rsp = new UserLoginRsp();
            LoggedIn(session, account, rsp);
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
