/*
 * Messaging contract keyed by session id: connect to an endpoint, send a body or a whole protocol
 * and get an int back, poll the next message with its session id, and disconnect.
 */
using System.Net;
using Protocols;

namespace Network
{
    public interface ISessionManager
    {
        int SendMessage(uint sessionId, ProtoBody body);
        int SendMessage(uint sessionId, Protocol proto);
        Protocol GetMessage(out uint sessionId);
        void Connect(IPEndPoint endpoint);
        void Disconnect(uint sessionId);
    }
}
