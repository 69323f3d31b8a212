using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCompensateOpenUIRsp : ProtoBody
    {
    }
}
