/*
 * Request carrying a group name and an integer badge.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateDanceGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public int badge;
    }
}
