/*
 * Request carrying a single int opCode as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenEnrollUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int opCode;
    }
}
