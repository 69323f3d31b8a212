using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteDrawRsp : ProtoBody
    {
    }
}
