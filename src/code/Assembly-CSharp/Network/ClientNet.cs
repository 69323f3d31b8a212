using System.Net;
using Network;
using Protocols;
using UnityEngine;

/// The client's connection to the game server, through the game's TcpSessionManager. Received protocols are
/// handed to NetMsgDispatcher on the main thread by Update (GameMain calls it each frame). The connection's
/// state is told by the events "L2U_Net_Connected", "L2U_Net_ConnectFailed" and "L2U_Net_Disconnected"; a lost
/// or closed connection is also dispatched as the protocol ProtoIDReserve.CMD_SERVER_DISCONNECTED.
public static class ClientNet
{
    private static readonly TcpSessionManager s_SessionManager = new TcpSessionManager();
    private static uint s_SessionId = 0;
    private static bool s_Connected = false;

    public static bool IsConnected
    {
        get { return s_Connected; }
    }

    public static void ConnectServer(string ip, int port)
    {
        if (s_SessionId != 0)
        {
            s_SessionManager.Disconnect(s_SessionId);
            s_Connected = false;
        }
        IPAddress address;
        if (!IPAddress.TryParse(ip, out address))
        {
            s_SessionManager.Connect(new DnsEndPoint(ip, port));  // a host name is looked up on the session's thread
        }
        else
        {
            s_SessionManager.Connect(new IPEndPoint(address, port));
        }
        s_SessionId = s_SessionManager.LastSessionId;
    }

    public static void DisconnectServer()
    {
        if (s_SessionId != 0)
        {
            s_SessionManager.Disconnect(s_SessionId);
        }
    }

    public static void SendMessage<T>(T body) where T : ProtoBody
    {
        if (!s_Connected || s_SessionManager.SendMessage(s_SessionId, body) < 0)
        {
            Debug.LogWarning("ClientNet: not connected, " + body.GetType().Name + " not sent");
        }
    }

    public static void Update()
    {
        uint sessionId;
        Protocol proto;
        while ((proto = s_SessionManager.GetMessage(out sessionId)) != null)
        {
            if (sessionId == s_SessionId)
            {
                NetMsgDispatcher.DispatchNetMsg(proto);
            }
        }
        bool connected;
        while (s_SessionManager.GetSessionEvent(out sessionId, out connected))
        {
            if (sessionId != s_SessionId)
            {
                continue;
            }
            if (connected)
            {
                s_Connected = true;
                EventManager.BroadcastL2UEvent("L2U_Net_Connected", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else
            {
                bool wasConnected = s_Connected;
                s_Connected = false;
                s_SessionId = 0;
                if (wasConnected)
                {
                    NetMsgDispatcher.DispatchNetMsg(new Protocol(ProtoIDReserve.CMD_SERVER_DISCONNECTED, null));
                    EventManager.BroadcastL2UEvent("L2U_Net_Disconnected", MessengerMode.DONT_REQUIRE_LISTENER);
                }
                else
                {
                    EventManager.BroadcastL2UEvent("L2U_Net_ConnectFailed", MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }
    }
}
