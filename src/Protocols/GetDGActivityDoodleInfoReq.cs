/*
 * Protobuf request that carries only a uint GroupId to query.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityDoodleInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
