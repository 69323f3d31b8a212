/*
 * Reply mapping each long quest id to an error id; it starts as an empty dictionary.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitQuestRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<long, Error.ErrorID> ResultSet = new Dictionary<long, Error.ErrorID>();
    }
}
