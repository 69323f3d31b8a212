/*
 * Protobuf contract for a reward item: its id, count, duration and a quality value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SecretZoneReward
    {
        [ProtoMember(1)]
        public int ItemId;

        [ProtoMember(2)]
        public int ItemCount;

        [ProtoMember(3)]
        public int ItemDuration;

        [ProtoMember(4)]
        public int quality;
    }
}
