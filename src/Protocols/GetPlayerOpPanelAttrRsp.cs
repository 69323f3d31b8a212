using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerOpPanelAttrRsp : ProtoBody
    {
    }
}
