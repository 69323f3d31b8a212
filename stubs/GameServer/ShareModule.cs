using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Sharing: the share types each role has shared (the first share of a type earns its reward); the state query
    /// tells the client whether a share of that type still earns it (the red dot on the share button).
    public class ShareModule
    {
        private readonly HashSet<KeyValuePair<ulong, EPlayerShareType>> m_Shared = new HashSet<KeyValuePair<ulong, EPlayerShareType>>();

        public ShareModule(Server server)
        {
            server.Register<PlayerGetShareTypeStateReq>((session, req) => session.Send(new PlayerGetShareTypeStateRsp { canReward = !m_Shared.Contains(new KeyValuePair<ulong, EPlayerShareType>(session.Role.RoleId, req.shareType)) }));
            server.Register<PlayerShareReq>((session, req) =>
            {
                m_Shared.Add(new KeyValuePair<ulong, EPlayerShareType>(session.Role.RoleId, req.shareType));
                session.Send(new PlayerShareRsp { errorCode = ErrorID.Success });
            });
        }
    }
}
