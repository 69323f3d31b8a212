using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDonateDGResourceRsp : ProtoBody
    {
    }
}
