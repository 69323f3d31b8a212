/*
 * Protobuf message body with a music id, an EDanceMode, a bgId and a raw stage byte array.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PrepareStartNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int musicId;

        [ProtoMember(2)]
        public EDanceMode mode;

        [ProtoMember(3)]
        public int bgId;

        [ProtoMember(4)]
        public byte[] stage;
    }
}
