using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupStoreInfoRsp : ProtoBody
    {
    }
}
