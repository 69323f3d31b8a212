using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DeleteMailRsp : ProtoBody
    {
    }
}
