using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigNtf : ProtoBody
    {
        [ProtoMember(21)]
        public List<DanceGroupActivityConfigBaseBody> ConfigList;
    }
}
