using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupRecordListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DanceGroupRecordBody> RecordList = new List<DanceGroupRecordBody>();
    }
}
