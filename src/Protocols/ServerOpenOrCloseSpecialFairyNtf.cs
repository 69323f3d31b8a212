using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerOpenOrCloseSpecialFairyNtf : ProtoBody
    {
    }
}
