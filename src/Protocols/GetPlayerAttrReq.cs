using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerAttrReq : ProtoBody
    {
    }
}
