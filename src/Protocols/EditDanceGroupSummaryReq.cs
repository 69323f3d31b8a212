using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupSummaryReq : ProtoBody
    {
    }
}
