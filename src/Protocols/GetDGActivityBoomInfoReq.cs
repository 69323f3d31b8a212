/*
 * Protobuf request that carries only the uint GroupId to query.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityBoomInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
