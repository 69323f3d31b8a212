using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupAnnouncementRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
        [ProtoMember(22)]
        public string NewContents;
    }
}
