using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetLineListRsp : ProtoBody
    {
    }
}
