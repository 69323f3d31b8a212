using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawMailAttacherRsp : ProtoBody
    {
    }
}
