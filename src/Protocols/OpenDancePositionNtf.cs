/*
 * Notifies a single int position, sent as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenDancePositionNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int pos;
    }
}
