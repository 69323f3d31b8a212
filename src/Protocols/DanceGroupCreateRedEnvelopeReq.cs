using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCreateRedEnvelopeReq : ProtoBody
    {
    }
}
