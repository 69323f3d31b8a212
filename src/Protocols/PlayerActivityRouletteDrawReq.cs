using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteDrawReq : ProtoBody
    {
    }
}
