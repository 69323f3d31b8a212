/*
 * Protobuf message body wrapping a single ShareStaticData entry named showData.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerShareNtf : ProtoBody
    {
        [ProtoMember(1)]
        public StaticData.ShareStaticData showData;
    }
}
