using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceBuyBottleReq : ProtoBody
    {
    }
}
