using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DeleteMailReq : ProtoBody
    {
    }
}
