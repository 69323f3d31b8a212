using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerOpPanelAttrReq : ProtoBody
    {
    }
}
