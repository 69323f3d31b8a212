using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMultiPlayerAttrReq : ProtoBody
    {
    }
}
