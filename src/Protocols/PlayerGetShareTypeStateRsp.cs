using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetShareTypeStateRsp : ProtoBody
    {
    }
}
