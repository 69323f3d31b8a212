using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupOpenRedEnvelopeRsp : ProtoBody
    {
    }
}
