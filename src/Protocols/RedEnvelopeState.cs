/*
 * Protobuf contract for one opening of an envelope: the opener's id, name and sex, and the amount.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RedEnvelopeState
    {
        [ProtoMember(1)]
        public ulong openerId;
        [ProtoMember(2)]
        public string openerName;
        [ProtoMember(3)]
        public int sex;
        [ProtoMember(4)]
        public int amount;
    }
}
