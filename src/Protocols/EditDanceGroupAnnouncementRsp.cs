using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupAnnouncementRsp : ProtoBody
    {
    }
}
