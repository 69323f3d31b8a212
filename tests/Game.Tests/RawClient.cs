using System;
using System.Collections.Generic;
using System.Net;
using Network;
using Protocols;
using Xunit;

/// A second player driven by the test over the game's own TcpSessionManager: logs in with a new role, sends
/// requests and waits (running the game's frames meanwhile) for what the server sends it.
public class RawClient
{
    private static readonly List<RawClient> s_Open = new List<RawClient>();
    private readonly TcpSessionManager m_Net = new TcpSessionManager();
    private readonly List<ProtoBody> m_Received = new List<ProtoBody>();

    public ulong RoleId;
    public string Name;

    public RawClient()
    {
        s_Open.Add(this);
        m_Net.Connect(new IPEndPoint(IPAddress.Loopback, GameHarness.Server.Port));
        uint id;
        bool connected = false;
        Assert.True(GameHarness.RunUntil(() => m_Net.GetSessionEvent(out id, out connected)) && connected);
        string account = GameHarness.NewAccount();
        Send(new UserLoginReq { account = account, password = "pw" });
        Wait<CreateAccountRsp>();
        Send(new UserLoginReq { account = account, password = "pw" });
        Wait<UserLoginRsp>();
        Name = "B" + account.Substring(account.Length - 6);
        Send(new CreateRoleReq { roleName = Name, sex = ESex.Female, birthday = "2000-01-01" });
        RoleId = Wait<CreateRoleRsp>().roleInfo.roleID;
        Send(new SelectRoleReq { roleID = RoleId });
        Wait<SelectRoleRsp>();
    }

    public void Send(ProtoBody body)
    {
        m_Net.SendMessage(m_Net.LastSessionId, body);
    }

    public T Wait<T>(Func<T, bool> match = null, int maxFrames = 300) where T : ProtoBody
    {
        T found = null;
        Assert.True(GameHarness.RunUntil(() =>
        {
            uint id;
            Protocol proto;
            while ((proto = m_Net.GetMessage(out id)) != null)
            {
                m_Received.Add(proto.GetBody());
            }
            found = (T)m_Received.Find(b => b is T t && (match == null || match(t)));
            return found != null && m_Received.Remove(found);
        }, maxFrames), "no " + typeof(T).Name);
        return found;
    }

    public void Close()
    {
        m_Net.Disconnect(m_Net.LastSessionId);
        s_Open.Remove(this);
    }

    /// Closes every raw client still open and waits until the server has let their sessions go.
    public static void CloseAll()
    {
        List<ulong> ids = s_Open.ConvertAll(c => c.RoleId);
        foreach (RawClient client in s_Open.ToArray())
        {
            client.Close();
        }
        Assert.True(GameHarness.RunUntil(() => !GameHarness.Server.Sessions().Exists(s => s.Role != null && ids.Contains(s.Role.RoleId))));
    }
}
