using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRenameDGJobNameRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public Dictionary<EDGJob, string> dictJobName = new Dictionary<EDGJob, string>();
    }
}
