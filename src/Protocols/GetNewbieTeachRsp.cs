using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetNewbieTeachRsp : ProtoBody
    {
    }
}
