using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReportRoundInfoReq : ProtoBody
    {
    }
}
