/*
 * Protobuf request for the dance group list page at CurPageIndex, a short.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupListPagingInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public short CurPageIndex;
    }
}
