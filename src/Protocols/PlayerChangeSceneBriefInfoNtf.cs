/*
 * Notification that wraps a whole PlayerChangeSceneBriefInfoReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeSceneBriefInfoNtf : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerChangeSceneBriefInfoReq req;
    }
}
