using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeAttrRsp : ProtoBody
    {
    }
}
