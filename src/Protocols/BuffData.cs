/*
 * Pairs an int id with a DateTime timeout, sent as protobuf fields 1 and 2.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BuffData
    {
        [ProtoMember(1)]
        public int Id;
        [ProtoMember(2)]
        public DateTime Timeout;
    }
}
