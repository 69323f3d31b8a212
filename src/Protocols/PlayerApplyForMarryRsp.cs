using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForMarryRsp : ProtoBody
    {
    }
}
