/*
 * Request carrying one int opCode in protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenRankingListUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int opCode;
    }
}
