using System;
using System.Collections.Generic;
using System.Net;
using GameServer;
using Network;
using Protocols;
using Xunit;

/// The other player: a raw protocol client on the same server stand-in, logged in with a new account and role.
/// Its waits run the game's frames, so the client under test keeps going meanwhile.
public class OtherPlayer : IDisposable
{
    /// <summary>
    /// Holds every player created and not yet disposed, so that CloseAll can find those a test did
    /// not dispose.
    /// </summary>
    private static readonly List<OtherPlayer> s_Open = new List<OtherPlayer>();
    private readonly TcpSessionManager m_Net = new TcpSessionManager();
    /// <summary>
    /// Bodies drained from the session but not yet taken. A message that arrives before its WaitFor
    /// is kept here rather than lost.
    /// </summary>
    private readonly List<ProtoBody> m_Received = new List<ProtoBody>();
    public RoleData Role;

    public OtherPlayer(ESex sex = ESex.Female)
    {
        s_Open.Add(this);
        string account = GameHarness.NewAccount();
        GameHarness.Server.Data.Accounts.Add(account, new AccountData { Name = account, Password = "pw" });
        m_Net.Connect(new IPEndPoint(IPAddress.Loopback, GameHarness.Server.Port));
        Send(new UserLoginReq { account = account, password = "pw" });
        WaitFor<UserLoginRsp>();
        // The role name is "O" plus the account's last six characters, so the account name must
        // have at least six.
        Send(new CreateRoleReq { roleName = "O" + account.Substring(account.Length - 6), sex = sex });
        ulong roleId = WaitFor<CreateRoleRsp>().roleInfo.roleID;
        Send(new SelectRoleReq { roleID = roleId });
        WaitFor<RoleLoginNtf>();
        Role = GameHarness.Server.Data.Roles[roleId];
    }

    public void Send(ProtoBody body)
    {
        // Retries every frame, for up to 100 frames, until SendMessage reports a positive result
        // on the last session.
        Assert.True(GameHarness.RunUntil(() => m_Net.SendMessage(m_Net.LastSessionId, body) > 0, 100));
    }

    public T WaitFor<T>(Func<T, bool> match = null, int maxFrames = 300) where T : ProtoBody
    {
        T found = null;
        Assert.True(GameHarness.RunUntil(() => (found = Take(match)) != null, maxFrames), typeof(T).Name + " did not come");
        return found;
    }

    public T Take<T>(Func<T, bool> match = null) where T : ProtoBody
    {
        uint id;
        Protocol proto;
        while ((proto = m_Net.GetMessage(out id)) != null)
        {
            m_Received.Add(proto.GetBody());
        }
        int index = m_Received.FindIndex(b => b is T && (match == null || match((T)b)));
        if (index < 0)
        {
            return null;
        }
        T body = (T)m_Received[index];
        m_Received.RemoveAt(index);
        return body;
    }

    public void Dispose()
    {
        m_Net.Disconnect(m_Net.LastSessionId);
        s_Open.Remove(this);
    }

    /// Closes every other player still open and waits until the server has let their sessions go.
    public static void CloseAll()
    {
        // The role ids are read before Dispose, because Dispose removes each player from s_Open.
        List<ulong> ids = s_Open.ConvertAll(p => p.Role.RoleId);
        // The loop walks a copy because Dispose removes from s_Open while it runs.
        foreach (OtherPlayer player in s_Open.ToArray())
        {
            player.Dispose();
        }
        Assert.True(GameHarness.RunUntil(() => !GameHarness.Server.Sessions().Exists(s => s.Role != null && ids.Contains(s.Role.RoleId))));
    }
}
