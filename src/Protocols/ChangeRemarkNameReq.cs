using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeRemarkNameReq : ProtoBody
    {
    }
}
