/*
 * Protobuf message body returning an ErrorID and an EDGJob-to-name map, which stays null unless it
 * is set.
 */
using Protocols.Error;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRenameDGJobNameRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public Dictionary<EDGJob, string> dictJobName;
    }
}
