/*
 * Protobuf message body with a group id and a map from EDGJob to its new name string, initialized
 * empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRenameDGJobNameReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public Dictionary<EDGJob, string> dictJobName = new Dictionary<EDGJob, string>();
    }
}
