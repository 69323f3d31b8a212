using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetNewbieTeachReq : ProtoBody
    {
    }
}
