using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeRemarkNameRsp : ProtoBody
    {
    }
}
