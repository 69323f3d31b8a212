using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeAttrReq : ProtoBody
    {
    }
}
