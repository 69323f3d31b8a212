using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetShareTypeStateReq : ProtoBody
    {
    }
}
