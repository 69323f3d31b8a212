using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReadMailRsp : ProtoBody
    {
    }
}
