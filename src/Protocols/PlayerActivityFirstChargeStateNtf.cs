using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityFirstChargeStateNtf : ProtoBody
    {
    }
}
