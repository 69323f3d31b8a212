/*
 * Protobuf request for one page of sign-in data, selected by GroupId and PageIndex.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivitySignInInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public int PageIndex;
    }
}
