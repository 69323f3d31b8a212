using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawMailAttacherReq : ProtoBody
    {
    }
}
