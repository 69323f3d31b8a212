using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarEnrollRsp : ProtoBody
    {
    }
}
