/*
 * Protobuf request listing mail item ids; the list starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawMailAttacherReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<long> mailItemIdList = new List<long>();
    }
}
