/*
 * Protobuf request selecting a rank list by an integer type and an integer period.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRankListReq : ProtoBody
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int period;
    }
}
