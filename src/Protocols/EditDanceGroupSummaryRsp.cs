using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EditDanceGroupSummaryRsp : ProtoBody
    {
    }
}
