using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteOpenUIReq : ProtoBody
    {
    }
}
