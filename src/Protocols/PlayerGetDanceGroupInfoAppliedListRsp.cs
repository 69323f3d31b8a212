using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupInfoAppliedListRsp : ProtoBody
    {
    }
}
