/*
 * Notice carrying a dance group's overall info body.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UpdateDanceGroupInfoNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DanceGroupOverallInfoBody GroupInfo;
    }
}
