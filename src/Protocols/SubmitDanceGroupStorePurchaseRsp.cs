using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitDanceGroupStorePurchaseRsp : ProtoBody
    {
    }
}
