using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SubmitDanceGroupStorePurchaseReq : ProtoBody
    {
    }
}
