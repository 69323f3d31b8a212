/*
 * Protobuf message body carrying an EPlayerShareType and an int Level.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerShareReq : ProtoBody
    {
        [ProtoMember(1)]
        public EPlayerShareType shareType;

        [ProtoMember(2)]
        public int Level;
    }
}
