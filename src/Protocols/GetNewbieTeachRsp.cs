/*
 * Protobuf reply with an ErrorID, an EDanceMode and a NewbieTeachNtf, which is null when omitted.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetNewbieTeachRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public EDanceMode mode;

        [ProtoMember(3)]
        public NewbieTeachNtf info;
    }
}
