/*
 * Pushes one BuffData buff, which stays null after deserialization if the sender left it out.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddBuffNtf : ProtoBody
    {
        [ProtoMember(1)]
        public BuffData buff;
    }
}
