using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupOpenRedEnvelopeReq : ProtoBody
    {
    }
}
