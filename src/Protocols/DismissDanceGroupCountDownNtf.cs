/*
 * Protobuf notification carrying one integer, LeftTime, for the group dismissal countdown.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DismissDanceGroupCountDownNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int LeftTime;
    }
}
