using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDonateDGResourceReq : ProtoBody
    {
    }
}
