using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCreateRedEnvelopeRsp : ProtoBody
    {
    }
}
