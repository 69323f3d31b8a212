/*
 * Protobuf request that carries only a uint GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupActivityInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
