/*
 * Holds a single string Message as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupRecordBody
    {
        [ProtoMember(1)]
        public string Message;
    }
}
