using System;
using System.Collections.Generic;
using System.Net;
using Network;
using Protocols;
using Xunit;

/// The other player of a room test: a raw protocol client over the game's TcpSessionManager that logs in,
/// creates its role and selects it, then sends what the test tells it and keeps what the server sends back.
public class OtherPlayer
{
    private readonly TcpSessionManager m_Net = new TcpSessionManager();
    private readonly List<ProtoBody> m_Received = new List<ProtoBody>();
    public ulong RoleId;
    public string Name;

    public OtherPlayer(ESex sex = ESex.Female)
    {
        m_Net.Connect(new IPEndPoint(IPAddress.Loopback, GameHarness.Server.Port));
        uint session;
        bool connected = false;
        Assert.True(GameHarness.RunUntil(() => m_Net.GetSessionEvent(out session, out connected) && connected));
        string account = GameHarness.NewAccount();
        Name = "O" + account.Substring(account.Length - 6);
        Send(new UserLoginReq { account = account, password = "pw" });
        Wait<CreateAccountRsp>();
        Send(new UserLoginReq { account = account, password = "pw" });
        Wait<UserLoginRsp>();
        Send(new CreateRoleReq { roleName = Name, sex = sex, birthday = "2000-01-01" });
        RoleId = Wait<CreateRoleRsp>().roleInfo.roleID;
        Send(new SelectRoleReq { roleID = RoleId });
        Wait<RoleLoginNtf>();
    }

    public void Send(ProtoBody body)
    {
        m_Net.SendMessage(m_Net.LastSessionId, body);
    }

    /// Runs the game's frames until a message of type T has come (and takes it), for at most maxFrames frames.
    public T Wait<T>(Func<T, bool> match = null, int maxFrames = 300) where T : ProtoBody
    {
        T found = null;
        Assert.True(GameHarness.RunUntil(() =>
        {
            uint id;
            for (Protocol p = m_Net.GetMessage(out id); p != null; p = m_Net.GetMessage(out id))
            {
                m_Received.Add(p.GetBody());
            }
            found = (T)m_Received.Find(b => b is T t && (match == null || match(t)));
            return found != null;
        }, maxFrames), "no " + typeof(T).Name);
        m_Received.Remove(found);
        return found;
    }

    public void Close()
    {
        m_Net.Disconnect(m_Net.LastSessionId);
    }
}
