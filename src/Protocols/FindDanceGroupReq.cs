/*
 * Protobuf request naming a dance group by its uint GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FindDanceGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
