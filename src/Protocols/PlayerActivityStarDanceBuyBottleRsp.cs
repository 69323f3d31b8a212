using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceBuyBottleRsp : ProtoBody
    {
    }
}
