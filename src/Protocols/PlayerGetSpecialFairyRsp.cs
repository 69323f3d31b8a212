using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetSpecialFairyRsp : ProtoBody
    {
    }
}
