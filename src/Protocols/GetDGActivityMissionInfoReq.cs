/*
 * Protobuf request holding only the uint GroupId to query.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityMissionInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
