/*
 * Server-to-client text notice with a tip type, an integer announce type and the message string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerTextNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ETipType tipType;
        [ProtoMember(2)]
        public int announceType;
        [ProtoMember(3)]
        public string message;
    }
}
