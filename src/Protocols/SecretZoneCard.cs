/*
 * Protobuf contract for one card: its reward item, a quality and an opened int.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SecretZoneCard
    {
        [ProtoMember(1)]
        public SecretZoneReward cardItem;

        [ProtoMember(2)]
        public int quality;

        [ProtoMember(3)]
        public int opened;
    }
}
