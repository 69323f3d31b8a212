using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using GameServer;
using Network;
using Protocols;
using Xunit;

/// A second player over a raw protocol session: its account and role are put into the server's data, then it
/// logs in and selects the role as the game would; the test sends its requests and reads what it receives.
public class Partner : IDisposable
{
    private readonly TcpSessionManager m_Net = new TcpSessionManager();
    private readonly List<ProtoBody> m_Received = new List<ProtoBody>();
    public readonly RoleData Role;

    public Partner(ESex sex)
    {
        ServerData data = GameHarness.Server.Data;
        string account = GameHarness.NewAccount();
        Role = new RoleData { RoleId = data.NewRoleId(), Account = account, Name = "P" + account.Substring(account.Length - 6), Sex = sex, CreateTime = DateTime.Now };
        data.Accounts.Add(account, new AccountData { Name = account, Password = "pw", RoleId = Role.RoleId });
        data.Roles.Add(Role.RoleId, Role);
        m_Net.Connect(new IPEndPoint(IPAddress.Loopback, GameHarness.Server.Port));
        Assert.True(Until(() => { uint id; bool up; return m_Net.GetSessionEvent(out id, out up) && up; }));
        Send(new UserLoginReq { account = account, password = "pw" });
        Assert.NotNull(WaitFor<UserLoginRsp>());
        Send(new SelectRoleReq { roleID = Role.RoleId });
        Assert.NotNull(WaitFor<RoleLoginNtf>());
    }

    public void Send(ProtoBody body)
    {
        m_Net.SendMessage(m_Net.LastSessionId, body);
    }

    /// Runs game frames until this partner has received a T (taken off its list) or the frames run out.
    public T WaitFor<T>(Func<T, bool> match = null) where T : ProtoBody
    {
        T found = null;
        Until(() =>
        {
            uint id;
            Protocol proto;
            while ((proto = m_Net.GetMessage(out id)) != null)
            {
                m_Received.Add(proto.GetBody());
            }
            found = (T)m_Received.Find(b => b is T && (match == null || match((T)b)));
            m_Received.Remove(found);
            return found != null;
        });
        return found;
    }

    private static bool Until(Func<bool> done)
    {
        return GameHarness.RunUntil(done, 300);
    }

    public void Dispose()
    {
        m_Net.Disconnect(m_Net.LastSessionId);
    }
}
