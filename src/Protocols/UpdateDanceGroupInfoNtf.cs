using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UpdateDanceGroupInfoNtf : ProtoBody
    {
        [ProtoMember(21)]
        public DanceGroupOverallInfoBody GroupInfo;
    }
}
