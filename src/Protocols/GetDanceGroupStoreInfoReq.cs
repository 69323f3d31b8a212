using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupStoreInfoReq : ProtoBody
    {
    }
}
