using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupAnnouncementReq : ProtoBody
    {
    }
}
